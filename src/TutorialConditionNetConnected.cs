/*
 * Completes once the game is online: a successful request to a public site completes it right
 * away. Otherwise it waits for a successful social login or for a profile other than the current
 * player's to load. The coroutine subscribes only after the request returns, and End removes both
 * handlers.
 */
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionNetConnected : TutorialCondition
{
    public const string Name = "Social/NetConnected";

    protected override void Begin()
    {
        base.Begin();
        StartCoroutine(CheckInternetConnection());

    }

    private IEnumerator CheckInternetConnection()
    {
        var _www = new WWW("http://google.com");
        yield return _www;
        if (_www.error == null)
        {
            Complete();
            yield break;
        }
        SocialManager.OnLogin += Complete;
        Player.OnLoaded += CheckFriendLoaded;

    }

    protected override void End()
    {
        base.End();
        SocialManager.OnLogin -= Complete;
        Player.OnLoaded -= CheckFriendLoaded;

    }

    private void CheckFriendLoaded(Player _player, bool _b)
    {
        if (!_player.IsCurrent())
        {
            Complete();
        }
    }

    /// <summary>
    /// Adapts the login event; only a true flag completes the condition.
    /// </summary>
    private void Complete(bool _b)
    {
        if (_b)
        {
            Complete();
        }
    }
}
