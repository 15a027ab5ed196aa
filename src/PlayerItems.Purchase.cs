using System;
using Mimenia.SDK;
using Mimenia.SDK.IAP;

public partial class PlayerItems
{
	/// <summary>
	/// Raised after a paid bundle has been given (VIP boosters, special offers).
	/// </summary>
	public static event Action<VirtualGood> OnGlobalPurchased;

	/// <summary>
	/// Gives the current player the bundle of a paid store SKU; an unknown SKU gives nothing.
	/// </summary>
	public static void Purchase(string _sku)
	{
		VirtualGood good = BankBundles.getBySKU(_sku);
		if (good == null)
		{
			UnityEngine.Debug.LogError("Unknown bundle " + _sku);
			return;
		}
		good.Purchase();
		OnGlobalPurchased.Execute(good);
		Player.Current.Save(true, false);
	}
}
