using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using UnityEngine;

/// <summary>
/// Банк: окно покупки валюты.
/// </summary>
public class UIBank : WindowBase
{
	[SerializeField]
	private GUIList bundles;

	[Tooltip("Страница бандлов, которую показывает банк")]
	[SerializeField]
	private string page;

	/// <summary>
	/// Lists the bundles of its page, each with its price and buy button.
	/// </summary>
	public override void OnOpen()
	{
		base.OnOpen();
		bundles.Clear();
		foreach (VirtualGood good in BankBundles.list)
		{
			if (good.Page == page)
				bundles.GetItem<UIBankItem>().Init(good);
		}
	}
}
