using UnityEngine.UI;
using UnityEngine;

public class UIDialogInput : UIDialogPart {

	[SerializeField]
	InputField inputField;
	[SerializeField]
	Text backgroundText;

	/// <summary>
	/// Shows an empty field with the placeholder; the data's OnChanged gets the text on each edit.
	/// </summary>
	public override void Init ( UIDialog _owner, UIDialog.Data _data, ref System.Action _onClosed ) {
		var info = (UIDialog.Input)_data;
		backgroundText.text = info.Placeholder;
		inputField.text = string.Empty;
		if ( info.OnChanged != null ) {
			inputField.onValueChanged.AddListener ( info.OnChanged.Invoke );
		}
	}

	public string InputData {
		get {
			return inputField.text;
		}
	}

	/// <summary>
	/// Listeners added to the field while shown are removed, so a reused input carries none into
	/// the next dialog.
	/// </summary>
	public override void OnDisable( ) {
		base.OnDisable( );
		inputField.onValueChanged.RemoveAllListeners( );
	}
}
