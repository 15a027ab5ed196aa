using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;


public class FestivalFireworks : MonoBehaviour {

	/// <summary>
	/// Last awakened copy, or the first one found under the GUI manager.
	/// </summary>
	public static FestivalFireworks Instance;

	public Transform[] fireworkPrefab;			// all firwrok prefabs
	public int fireworkCount;				// count for firworks
	public float timeDelay = 0.2f;

	private List<GameObject> fireworks = new List<GameObject>();		// this workrs shown on the screen
	private Vector2 fireworkTransform;			// position on creating prefab 

	private void Awake()
	{
		Instance = this;
	}
		
	public static void Play()
	{
		if (Instance == null)
		{
			// Inactive children are included so a hidden effect can still be found.
			Instance = GUIManager.Instance.GetComponentInChildren<FestivalFireworks>(true);

			if (Instance == null)
			{
				Debug.LogError("Fireworks is null");
				return;
			}
		}
		
		Instance.Open();
	}
	
	private bool TryOpen()
	{
		// Requests in the first 5 seconds after a level load are dropped, not deferred.
		return Time.timeSinceLevelLoad >= 5.0f;
	}
	
	
	public void Open() {
		if (TryOpen() == false)
		{
			return;
		}
		gameObject.SetActive (true);
		// A show still running gives way to the new one, which reuses its fireworks.
		StopAllCoroutines ();
		StartCoroutine (FireworkShow ());	//start workplay
	}

	private void Close() {
		gameObject.SetActive (false);
	}

	private Vector2 NewFireworkTransform(){		//calculate new position for firework prefab
		// Positions span 900 by 500 local units around the parent's centre.
		fireworkTransform = new Vector2 (UnityEngine.Random.Range (-450, 450), UnityEngine.Random.Range (-250, 250));	// send to random place on screen
		return fireworkTransform;	//and return random position
	}

	public IEnumerator FireworkShow()	{					// work player
		// The fixed 0.2 second step is used here, not timeDelay.
		WaitForSeconds sec = new WaitForSeconds (0.2f);	// parameter needs after every firework prefab appear

		// The first show builds fireworkCount objects (a later one the missing ones); later shows
		// reuse them, so lowering fireworkCount afterwards has no effect.
		if (fireworks.Count < fireworkCount) {
			for (var i = fireworks.Count; i < fireworkCount; i++) {
				Transform newItemObjectTransform = Instantiate (fireworkPrefab[UnityEngine.Random.Range(0, fireworkPrefab.Length)]);	// copy prefab
				newItemObjectTransform.SetParent (transform);		//self another object
				newItemObjectTransform.localScale = Vector3.one;	//reset some params
				newItemObjectTransform.localPosition = NewFireworkTransform ();
				newItemObjectTransform.gameObject.SetActive (true);
				fireworks.Add (newItemObjectTransform.gameObject);	//add to the list
				yield return sec;	//do nothing till parameter needs
			}
		} else {
			foreach (var firework in fireworks) {	//look into the list with fireworks
				firework.transform.localPosition = NewFireworkTransform ();		// create new position for the new firework
				firework.SetActive (true);
				yield return sec;	//do nothing till parameter needs
			}
		}
		yield return new WaitForSeconds (5.0f);		// waiting after show till 5 seconds

		// Hiding one per frame spreads the deactivation over several frames.
		foreach (var firework in fireworks) {	// look through the list and hide every one
			firework.SetActive (false);
			yield return null;	// do nothing for one frame
		}
		Close ();	// totaly close
	}

}
