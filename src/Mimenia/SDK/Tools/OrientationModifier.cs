/*
 * Applies a per-object list of actions whenever the screen orientation changes, using one list for
 * landscape and another for portrait. OnEnable subscribes to the global dimension-change event and
 * applies the current list at once, and OnDisable unsubscribes. SwithOrientation runs the entries
 * in array order, so a later entry for the same object overrides an earlier one.
 */
using System.Collections;
using UnityEngine;

namespace Mimenia.SDK.Tools {
	[System.Serializable]
	public class OrientationSettings
	{
		public GameObject Object;
		public OrientationModifierType actionType;
		public Vector2 moveTo;
		public Vector3 Scale;
		public Vector2 Pivot;
		public float zRotationAngle;
	}

	public class OrientationModifier : MonoBehaviour {
		public OrientationSettings[] landscapeSettings;
		public OrientationSettings[] portraitSettings;

		private void OnEnable()
		{
			Mimenia.SDK.GUI.GUIManager.OnDimentionChangeGlobal += OnRectTransformDimensionsChange;
			OnRectTransformDimensionsChange();
		}

		private void OnDisable()
		{
			Mimenia.SDK.GUI.GUIManager.OnDimentionChangeGlobal -= OnRectTransformDimensionsChange;
		}

		void OnRectTransformDimensionsChange()
		{
			if (enabled) {
				SwithOrientation(Mimenia.SDK.GUI.GUIManager.isLandscape);
			}
		}

		public void SwithOrientation(bool _isLandscape)
		{
			OrientationSettings[] orientation = _isLandscape ? landscapeSettings : portraitSettings;
			foreach(var act in orientation)
			{
				switch (act.actionType)
				{
					case OrientationModifierType.On:
						// The activeSelf checks skip SetActive calls that would change nothing.
						if (!act.Object.gameObject.activeSelf) {
							act.Object.gameObject.SetActive(true);
						}
						break;
					case OrientationModifierType.Off:
						if (act.Object.gameObject.activeSelf) {
							act.Object.gameObject.SetActive(false);
						}
						break;
					case OrientationModifierType.Move:
						// Move and MovePivot need a RectTransform on the target object.
						act.Object.GetComponent<RectTransform>().anchoredPosition = act.moveTo;
						break;
					case OrientationModifierType.Resize:
						act.Object.transform.localScale = act.Scale;
						break;
					case OrientationModifierType.MovePivot:
						act.Object.GetComponent<RectTransform>().pivot =  act.Pivot;
						break;
					case OrientationModifierType.Rotation:
						// This replaces the whole local rotation, so any X and Y rotation is reset
						// to zero.
						act.Object.transform.localRotation = Quaternion.Euler(0, 0, act.zRotationAngle);
						break;
					default:
						Debug.LogError("Unknown action");
						break;
				}
			}
		}


		/// <summary>
		/// Waits one frame, then reapplies the settings; the caller must start it with
		/// StartCoroutine.
		/// </summary>
		public IEnumerator TestDimention() {
			yield return null;
			OnRectTransformDimensionsChange();
		}

	}
}
