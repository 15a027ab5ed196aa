/*
 * Fills a dialog's list with item entries. An ItemListBuy gets buy entries and any other list gets
 * plain item entries. The message is hidden when it is null or empty.
 */
using UnityEngine.UI;
using Mimenia.SDK.Items;
using System;
using Mimenia.SDK.Plugins;


public class UIDialogItems : UIDialogPart {

	public Text Message;

	public GUIList Items;

	public override void Init ( UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed ) {
		var info = (UIDialog.ItemList)_data;
		var buyList = info as UIDialog.ItemListBuy;

		Message.gameObject.SetActive ( !string.IsNullOrEmpty ( info.Message ) );
		Message.text = info.Message;

		// Clearing first keeps entries from an earlier use of the list. A null Items list leaves
		// it empty.
		Items.Clear ( );
		if ( info.Items != null ) {
			foreach ( var item in info.Items ) {
				if ( buyList != null ) {
					var elem = Items.GetItem<BuyItemPrefab> ( );
					// The callback initializes the same element again, this time with a null
					// callback.
					elem.Init ( item, ( ) => {
						elem.Init ( item, null,  StatisticTag.BUY_DIALOG_ITEMS, global::AreaManager.instance.gameObject );
					}, StatisticTag.BUY_DIALOG_ITEMS, global::AreaManager.instance.gameObject );
				} else {
					Items.GetItem<ItemPrefab> ( ).Init ( item, false, true );
				}
			}
		}
	}
}
