/*
 * Completes when a loaded profile matches FBID: "Player" matches the current player, "Friend"
 * matches any other profile, and an empty value matches any loaded profile. Any other value must
 * equal the profile's UserId. The active profile is checked at Begin, then each profile raised by
 * OnAfterLoaded until one matches.
 */
using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionOnFriendLoaded : TutorialCondition
{
    public const string Name = "Social/Profile Loaded";

    [Tooltip("FBID загружаемого профиля. Пустой если не важно, Player для игрока, Friend для любого друга")]

    public string FBID = string.Empty;

    protected override void Begin()
    {

        if (CheckProfile(Player.Active))
        {
            Complete();
            return;
        }

        Player.OnAfterLoaded += WaitForLoad;
    }

    protected override void End()
    {
        Player.OnAfterLoaded -= WaitForLoad;

    }

    private void WaitForLoad(Player _player, bool _b)
    {
        if (CheckProfile(_player))
        {
            Complete();
        }
    }

    private bool CheckProfile(Player _player)
    {

        // An unloaded profile never matches, whatever FBID holds.
        if (!_player.Loaded)
        {
            return false;
        }
        switch (FBID)
        {
            case "Player":
                return _player.IsCurrent();

            case "Friend":
                return !_player.IsCurrent();

            case "":
                return true;

        }
        return _player.UserId == FBID;

    }
}
