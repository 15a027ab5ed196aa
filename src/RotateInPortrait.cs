/*
 * Sets this object's Z rotation from the current orientation once on enable and again on every
 * global dimension change.
 */
using UnityEngine;
using System.Collections;
using Mimenia.SDK.GUI;

public class RotateInPortrait : MonoBehaviour {

	public float portraitRotation;
	public float landscapeRotation;

	void OnEnable() {
		GUIManager.OnDimentionChangeGlobal += OnRectTransformDimensionsChange;
		OnRectTransformDimensionsChange();
	}

	void OnDisable() {
		GUIManager.OnDimentionChangeGlobal -= OnRectTransformDimensionsChange;
	}

	void OnRectTransformDimensionsChange()
	{
		// StartCoroutine cannot run on an inactive object, so inactive objects are skipped.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(lateRotate());
		}
	}

	IEnumerator lateRotate() {
		// Waiting one frame delays reading isLandscape.
		yield return null;
		float rotation = GUIManager.isLandscape ? landscapeRotation : portraitRotation;
		transform.localRotation = Quaternion.Euler(0,0,rotation);
	}
}
