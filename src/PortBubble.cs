/*
 * Shows a bubble with an item's owned and needed counts, colouring the text and choosing an
 * animation by whether the player has enough. Init stores the item and a tap callback, then
 * subscribes to global item updates. Only updates for the same item id redraw the bubble. OnEnable
 * and OnDisable add and remove that subscription.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using static Extensions;

public class PortBubble : GUIItem, IClickable
{
    public Text CountText;
    public SpriteRenderer ItemImage;
    public Animation MyAnimation;

    bool _enough;
    private Item _myItem;
    private Action onTap;

    public bool Active
    {
        set => gameObject.SetActive(value);
    }
    
    public void Init(Item item, Action _onTap = null)
    {
        // When the active player is not the current one, the bubble is left untouched and not
        // subscribed.
        if (!Player.Active.IsCurrent())
        {
            return;
        }
        
        Active = true;
        _myItem = item;
        onTap = _onTap;
        // Init and OnEnable both subscribe, so removing the handler first keeps it attached only
        // once.
        PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
        PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;

        Refresh();
    }

    private void Refresh()
    {           
        base.Init();
        ItemImage.sprite = _myItem.Data.icon;
        // For example, needing 5 while owning 3 gives "3/5" in BadColor and the ClickIcoStop
        // animation.
        var need = (int) _myItem.Count;
        var has = Player.Current.Items.ItemCount(_myItem.id);
        _enough = need <= has;        
        CountText.color = _enough ? GoodColor : BadColor;
        CountText.text = $"{has}/{need}";
        MyAnimation.Play(_enough ? "ClickIcoAnim" : "ClickIcoStop");
    }

    private void PlayerItemsOnItemsUpdatedEventGlobal(Player player, int pId, int pCount, StatisticTag pStatisticTag)
    {
        // Unity's overloaded equality makes this == null true for a destroyed bubble, so the
        // handler detaches itself instead of touching it.
        if(this == null)
        {
            Debug.LogError("Event called from destroyed object...");
            PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
            return;
        }
        if (gameObject.activeSelf && (_myItem != null) && (_myItem.id == pId))
        {
            Refresh();
        }
    }

    private void OnEnable()
    {
        // Enabling replays the animation chosen by the last Refresh.
        MyAnimation.Play(_enough ? "ClickIcoAnim" : "ClickIcoStop");
        if (Player.Active.IsCurrent())
        {
            PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
            PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;
        }
    }
    
    private void OnDisable()
    {
        PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
    }

    public void OnTap()
    {
        onTap.Execute();
    }
}
