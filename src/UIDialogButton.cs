/*
 * Fills a dialog button part from its data: the label, an optional item icon and count, and a
 * click handler built by the owning dialog's ExecuteAndClose. When CallOnClose is set, OnPressed
 * goes onto the dialog's close callback, and ExecuteAndClose gets null instead.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

public class UIDialogButton : UIDialogPart {

	public Button Button;
	public Text Text;

	public GameObject ItemPanel;
	public Image ItemIcon;
	public Text ItemCount;

	/// <summary>
	/// Binds a button part from its data; when CallOnClose is set, OnPressed runs on any close,
	/// the press of this button included.
	/// </summary>
	public override void Init ( UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed ) {
		var info = (Data)_data;
		if ( info.CallOnClose && info.OnPressed != null ) {
			_onClosed += ( ) => info.OnPressed ( );
		}
		// Clearing first keeps a reused button from also firing the handlers of an earlier dialog.
		Button.onClick.RemoveAllListeners ( );
		var onClick = _owmer.ExecuteAndClose ( info.CallOnClose ? null : info.OnPressed );
		Button.onClick.AddListener ( onClick );
		if ( Text != null ) {
			Text.text = info.Text;
		}
		// Hiding the panel when there is no item keeps an earlier icon and count from showing.
		ItemPanel.SetActive ( info.Item != null );
		if ( info.Item != null ) {
			ItemIcon.sprite = info.Item.Data.icon;
			ItemCount.text = info.Item.Count.ToString ( );
		}
	}

	public abstract class Data : UIDialog.Data {
		public string Text;
		public Action OnPressed;
		public bool CallOnClose;
		public Item Item;
		public Data ( string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null ) {
			Text = _text;
			OnPressed = _onPressed;
			CallOnClose = _callOnClose;
			Item = _itemDisplay;
		}
	}
}
