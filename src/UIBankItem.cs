using Mimenia.SDK.IAP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Строка банка: бандл, его цена и кнопка покупки.
/// </summary>
public class UIBankItem : ItemPrefab
{
	[SerializeField]
	private Text price;

	[SerializeField]
	private Button buyButton;

	/// <summary>
	/// Shows the bundle's first item with its amount and the store's price; the button buys it through the store.
	/// </summary>
	public void Init(VirtualGood _good)
	{
		Init(_good.BundleContent[0].Item.Data, _good.Amount.ToString(), true);
		price.text = _good.PriceText;
		// Rows are reused from the list, so the previous bundle's purchase is removed first.
		buyButton.onClick.RemoveAllListeners();
		buyButton.onClick.AddListener(() => IAPWrapper.Purchase(_good.ShopTag));
	}
}
