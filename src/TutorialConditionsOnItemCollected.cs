/*
 * Completes a tutorial step when the current player holds at least Count of ItemData. This is
 * tested by asking whether that many items could be removed.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;

public class TutorialConditionsOnItemCollected : TutorialCondition
{
    public const string Name = "Conditions/ItemCollected";

    public ItemData ItemData;

    [Tooltip("Необходимое минимальное количество айтмов данного вида для продолжения")]
    public int Count = 1;

    protected override void Begin()
    {
        // The global handler is added before the first check, so it stays subscribed even when the
        // step completes at once, and End must remove it.
        PlayerItems.ItemUpdatedEventEndGlobal += PlayerItems_ItemUpdatedEventEndGlobal;

        if (Player.Current.Items.CanRemoveItem(new Item(ItemData, Count)))
        {
            Complete();
        }
    }

    private void PlayerItems_ItemUpdatedEventEndGlobal(Player _player, int _pId, int _pCount, GameObject _object, DisplayType _type, bool _isFirstTime)
    {
        // The global event fires for every player. The test runs only when
        // Player.Active.IsCurrent() holds, and it always reads Player.Current's items rather than
        // _player's.
        if (Player.Active.IsCurrent() && Player.Current.Items.CanRemoveItem(new Item(this.ItemData, Count)))
        {
            Complete();
        }
    }

    protected override void End()
    {
        PlayerItems.ItemUpdatedEventEndGlobal -= PlayerItems_ItemUpdatedEventEndGlobal;
    }
}
