/*
 * Completes when a friend's gift is taken, from Sender when it is set or from anyone otherwise. If
 * Sender is set and their reward can no longer be collected, the condition completes immediately
 * instead of waiting. End removes the gift handler.
 */
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionGiftTaken : TutorialCondition
{
    public const string Name = "Social/Gift Taken";

    public string Sender = string.Empty;

    protected override void Begin()
    {
        if (!string.IsNullOrEmpty(Sender))
        {
            if (!FriendReward.Instance.CanCollectReward(Sender))
            {
                Complete();
                return;

            }
        }
        FriendReward.OnGiftTaken += CheckTaken;
    }

    protected override void End()
    {
        FriendReward.OnGiftTaken -= CheckTaken;
    }

    private void CheckTaken(Item[] _items, string _sender, GameObject _gameObject)
    {
        if (string.IsNullOrEmpty(Sender) || _sender == Sender)
        {
            Complete();

        }
    }
}
