using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Simple checkbox button.
/// </summary>
public class CheckBoxButton : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Image for check mark.
	/// </summary>
	[SerializeField]
	Image
		checkImage;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CheckBoxButton"/> is active.
	/// </summary>
	public bool Active {
		get {
			// The check mark's enabled flag is the only stored state, so a disabled or missing
			// image reads as unchecked.
			return checkImage.enabled;
		}
		set {
			checkImage.enabled = value;
		}
	}

	/// <summary>
	/// Change active state when clicked.
	/// </summary>
	public void OnPointerClick (PointerEventData data)
	{
		// Each click flips the state; nothing else listens, so callers must read Active when they
		// need it.
		Active = !Active;
	}
}
