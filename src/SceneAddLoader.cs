/*
 * On Awake, additively loads each listed scene that is not already loaded, either synchronously or
 * asynchronously as each entry specifies.
 */
using UnityEngine;

public class SceneAddLoader : MonoBehaviour {
	[System.Serializable]
	public class LoadInfo {
		public string Name;
		public bool IsAsync;
	}

	public LoadInfo[] Scenes;

	void Awake() {
		foreach (LoadInfo s in Scenes) {
			// A valid scene from GetSceneByName is already loaded, so that scene is skipped.
			if (UnityEngine.SceneManagement.SceneManager.GetSceneByName(s.Name).IsValid()) {
				continue;
			}

			if (!s.IsAsync)
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(s.Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
			} else
			{
				// The asynchronous load is not awaited; the scene activates whenever loading
				// finishes.
				AsyncOperation loader = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(s.Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
				loader.priority = 0;
				loader.allowSceneActivation = true;
			}
		}
	} 
}
