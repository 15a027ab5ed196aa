using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Completes when a gift can be collected from any friend in the social friends list. It checks at
/// Begin, and if that fails it checks again whenever the friends list loads and whenever a save
/// reports that the date has changed.
/// </summary>
public class TutorialConditonGiftsAvailable : TutorialCondition
{
    public const string Name = "Social/GiftsAvailable";

    protected override void Begin()
    {
        base.Begin();
        if (!TryComplete())
        {
            SocialManager.OnFriendsLoaded += TryComplete;
            Player.OnSaved += CheckDayChanged;
        }
    }

    protected override void End()
    {
        base.End();
        SocialManager.OnFriendsLoaded -= TryComplete;
        Player.OnSaved -= CheckDayChanged;

    }

    private void CheckDayChanged(Player _player)
    {
        if (_player.IsDateChangedNow)
        {
            TryComplete();
        }
    }

    /// <summary>
    /// Adapts the friends-loaded event; the loaded list is ignored and the shared friends list is
    /// scanned instead.
    /// </summary>
    private void TryComplete(List<SocialManager.SocialData> _socialDatas)
    {
        TryComplete();
    }

    /// <summary>
    /// Completes at the first friend with a collectible reward and returns true; an empty friends
    /// list returns false.
    /// </summary>
    private bool TryComplete()
    {
        foreach (var _friend in SocialManager.friends)
        {
            if (FriendReward.Instance.CanCollectReward(_friend.id))
            {
                Complete();
                return true;
            }
        }
        return false;
    }
}
