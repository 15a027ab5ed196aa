using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CharacterPrefabAttribute : PropertyAttribute {}

#if UNITY_EDITOR
[CustomPropertyDrawer(typeof(CharacterPrefabAttribute))]
public class CharacterPrefabDrawer : PropertyDrawer {
	public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {

		CharacterPrefabs character = Array.Find(Resources.FindObjectsOfTypeAll<CharacterPrefabs>(),
			o => !EditorUtility.IsPersistent(o.transform.root.gameObject) && !(o.hideFlags == HideFlags.NotEditable || o.hideFlags == HideFlags.HideAndDontSave)
		);

		if (character == null)
        {
            EditorGUI.PropertyField(position, property, label);
            return;
        }

		bool wasEnabled = GUI.enabled;
		GUI.enabled = true;

		string[] names = character.GetNamesWithNull();
		int selected = 0;
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == property.stringValue)
			{
				selected = i;
				break;
			}
		}

		int result = EditorGUI.Popup(position, label.text, selected, names);

		if (result != selected)
		{
			property.stringValue = names[result] == "Default" ? null : names[result];
		}

		GUI.enabled = wasEnabled;
	}
}
#endif

[ExecuteInEditMode]
public class CharacterPrefabs : MonoBehaviour {
	[System.Serializable]
	public class Character {
		public string Name;
		public GameObject Prefab;
	}
	public Character[] Prefabs = new Character[0];

	public string[] GetNames() {
		string[] result = new string[Prefabs.Length];
		for (int i = Prefabs.Length - 1; i >= 0; i--) {
			result[i] = Prefabs[i].Name;
		}
		return result;
	}

	public string[] GetNamesWithNull() {
		string[] result = new string[Prefabs.Length + 1];
		result[0] = "Default";
		for (int i = Prefabs.Length - 1; i >= 0; i--) {
			result[1 + i] = Prefabs[i].Name;
		}
		return result;
	}

	public GameObject GetByName(string _name) {
		for (int i = Prefabs.Length - 1; i >= 0; i--) {
			if (Prefabs[i].Name == _name) {
				return Prefabs[i].Prefab;
			}
		}

		return null;
	}

	public static CharacterPrefabs Instance;

	void OnEnable() {
		Instance = this;
	}


}
