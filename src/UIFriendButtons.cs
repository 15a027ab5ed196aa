using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;

/// <summary>
/// The HUD's friend controls: a button for each loaded friend, which visits that friend's farm, and on a
/// friend's farm a button that takes the friend's daily gift.
/// </summary>
public class UIFriendButtons : MonoBehaviour
{
    [SerializeField]
    private UISuperFriendlyButton prefab;

    private readonly List<GameObject> friendButtons = new List<GameObject>();

    private UISuperFriendlyButton giftButton;

    private void Awake()
    {
        SocialManager.OnFriendsLoaded += ShowFriends;
        Player.OnAfterLoaded += ShowGift;
        ShowFriends(SocialManager.friends);
    }

    private void OnDestroy()
    {
        SocialManager.OnFriendsLoaded -= ShowFriends;
        Player.OnAfterLoaded -= ShowGift;
    }

    private void ShowFriends(List<SocialManager.SocialData> _friends)
    {
        friendButtons.ForEach(Destroy);
        friendButtons.Clear();
        foreach (SocialManager.SocialData friend in _friends)
        {
            UISuperFriendlyButton button = Instantiate(prefab, transform);
            button.Init(() => Players.Visit(friend), friend.name, 0, false, false);
            friendButtons.Add(button.gameObject);
        }
    }

    /// <summary>
    /// A friend's farm gets a new gift button, so that one greyed on an earlier visit is not kept; the own farm has none.
    /// </summary>
    private void ShowGift(Player _player, bool _isFirstLoad)
    {
        if (giftButton != null)
            Destroy(giftButton.gameObject);
        giftButton = null;
        if (_player.IsCurrent())
            return;
        giftButton = Instantiate(prefab, transform);
        InitGift(_player.UserId);
    }

    private void InitGift(string _friendId)
    {
        giftButton.Init(() =>
        {
            FriendReward.Instance.TakeReward(_friendId, giftButton.gameObject);
            InitGift(_friendId);
        }, Language.Get("friend_gift"), FriendReward.Instance.Reward.Length, !FriendReward.Instance.CanCollectReward(_friendId), true);
    }
}
