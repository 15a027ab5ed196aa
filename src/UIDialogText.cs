/*
 * Shows a Label's text in this part's Text field.
 */
using UnityEngine.UI;
using System;

public class UIDialogText : UIDialogPart {

	public Text Text;

	public override void Init ( UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed ) {
		var info = (UIDialog.Label)_data;
		Text.text = info.Text;
	}
}
