/*
 * Shows an item that a task needs, with the count owned against the count required, and offers a
 * purchase when the player is short. The item overload of Init reads the owned count, stores the
 * purchase count, tag, object and callback, and decides which price panel to show. BuyItem later
 * uses that stored state. Items at or below the Spell category go to the bank screen, and every
 * other item goes to the shortage purchase.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Items;
using Mimenia.SDK;

public class BuyItemPrefab : MarkedItemPrefab
{
    [SerializeField, FormerlySerializedAs("buyItemButton"), Tooltip("Кнопка докупки")]
    protected Button BuyItemButton;
    [SerializeField, FormerlySerializedAs("price"), Tooltip("Текст с ценой докупки")]
    protected Text Price;
    [SerializeField, FormerlySerializedAs("forItems"), Tooltip("Панель цены для предметов")]
    protected GameObject ForItems;
    [SerializeField, FormerlySerializedAs("forCurrency"), Tooltip("Панель для докупки валюты")]
    protected GameObject ForCurrency;

    private int buyCount;
    private StatisticTag buyTag;
    private GameObject buyObject;
    private System.Action onBuy;

    /// <summary>
    /// The click listener is added once here, so it stays in place when Init is called again on a
    /// reused instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        BuyItemButton.onClick.AddListener(BuyItem);
    }

    public void BuyItem()
    {
        var data = (ItemData)Entry;
        // This uses the same category test as Init. Items at or below Spell open the bank for that
        // id rather than buying the count.
        if (data.Category <= ItemCategory.Spell)
        {
            Payment.ShowBank(data.id, StatisticTag.PURCHASE);
        }
        else
        {
            // This passes the full required count that Init stored, not the missing amount that
            // was used for the displayed price.
            Payment.PurchaseShortage(new Item(data, buyCount), buyTag, () => onBuy.Execute(), null, buyObject, false);
        }
    }

    public override void Init(DatabaseEntry _entry, Color _color, string _text, bool _isActive = true)
    {
        // The purchase state is cleared before the base Init runs. Without this, an entry set up
        // through this overload would keep the callback, tag and count left by an earlier item
        // Init.
        onBuy = null;
        buyObject = null;
        buyTag = StatisticTag.NONE;
        buyCount = 0;
        base.Init(_entry, _color, _text, _isActive);
    }

    public void Init(Item _item, System.Action _onBuy, StatisticTag _statisticTag, GameObject _object)
    {
        if(_item == null)
        {
            // A null item blanks the entry. The early return leaves the previous purchase fields
            // unchanged.
            Init((DatabaseEntry)null, (string)null, true);
            return;
        }
        var duo = Player.Current.Items.ItemCount(_item.id);
        base.Init(_item.Data, (int)_item.Count, duo, true);
        buyObject = _object;
        buyTag = _statisticTag;
        buyCount = (int)_item.Count;
        onBuy = _onBuy;
        // For example, if 5 are needed and 2 are owned, status is false and the button is shown.
        // The item price is then computed for the 3 that are missing.
        var status = duo >= (int)_item.Count;
        BuyItemButton.gameObject.SetActive(!status);
        if (!status)
        {
            var iscurrency = _item.Category <= ItemCategory.Spell;
            if (!iscurrency)
            {
                var price = GamePricing.ItemPrice(new Item(_item.id, (int)_item.Count - duo));
                Price.text = price.ToString();
            }
            ForItems.SetActive(!iscurrency);
            ForCurrency.SetActive(iscurrency);
        }
    }
}
