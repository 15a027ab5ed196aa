/*
 * Shows the current special offer's discount, price and time left, and buys its main good through
 * the store. It opens only while an offer exists; OnOpen wires the buttons, the offer-end close
 * and the per-tick timer, and OnClose removes them all, so reopening never stacks handlers.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно специального предложения: скидка, цена, оставшееся время и покупка.
/// </summary>
public class UISuperOfferInterface : WindowBase
{
	[SerializeField] private Text saleText;
	[SerializeField] private Text priceText;
	[SerializeField] private Text timeText;
	[SerializeField] private Button buyButton;
	[SerializeField] private Button closeButton;

	/// <summary>
	/// The offer can be shown only when the store can sell it.
	/// </summary>
	public bool CanBeOpened()
	{
		return IAPWrapper.Instance != null;
	}

	protected override bool TryOpen()
	{
		return SpecialOffers.Offer != null;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		VirtualGood good = SpecialOffers.Offer.MainGood;
		saleText.text = SpecialOffers.Offer.SaleAmount + "%";
		priceText.text = good.PriceText;
		buyButton.onClick.AddListener(() => IAPWrapper.Purchase(good.ShopTag));
		closeButton.onClick.AddListener(Close);
		SpecialOffers.OnOfferEnd += OnOfferEnd;
		Clocks.OnTick += UpdateTimer;
		UpdateTimer();
	}

	public override void OnClose()
	{
		base.OnClose();
		buyButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
		SpecialOffers.OnOfferEnd -= OnOfferEnd;
		Clocks.OnTick -= UpdateTimer;
	}

	private void OnOfferEnd(long _timeout)
	{
		Close();
	}

	private void UpdateTimer()
	{
		// Time left is the offer's timeout minus the clock's time in seconds, redrawn on each tick
		// and once at opening.
		timeText.text = Clocks.SecToTime(SpecialOffers.Timeout - Clocks.time);
	}
}
