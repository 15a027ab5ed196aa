using UnityEngine.UI;
using UnityEngine;

public class UIDialogInput : UIDialogPart {

	[SerializeField]
	InputField inputField;
	[SerializeField]
	Text backgroundText;

	public override void Init ( UIDialog _owner, UIDialog.Data _data, ref System.Action _onClosed ) { }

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
