/*
 * Completes a tutorial condition once any item other than the one whose id is
 * ItemDatabase.instance.expId reaches a positive count, listening to the global item-updated event
 * between Begin and End.
 */
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionAnyCollected : TutorialCondition
{
    public const string Name = "Conditions/AnyItemCollected";

    protected override void Begin()
    {
        PlayerItems.ItemUpdatedEventEndGlobal += PlayerItems_ItemUpdatedEventEndGlobal;
    }

    private void PlayerItems_ItemUpdatedEventEndGlobal(Mimenia.SDK.Player _player, int pId, int pCount, GameObject _object, DisplayType _type, bool _isFirstTime)
    {
        // A count of zero or below, or the expId item, is ignored and leaves the condition
        // waiting.
        if (pCount > 0 && pId != ItemDatabase.instance.expId)
        { Complete(); }
    }

    protected override void End()
    {
        PlayerItems.ItemUpdatedEventEndGlobal -= PlayerItems_ItemUpdatedEventEndGlobal;
    }
}
