using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;

/// <summary>
/// The farms the game shows: the player's own (Player.Current) and the friend's being visited.
/// </summary>
public static class Players
{
    private static Player friend;

    /// <summary>
    /// Shows the friend's farm; the own farm is saved first, so that ReturnHome reads it back. The friend's
    /// player is held by an inactive object: it is not started, so it never reads the saves of this device.
    /// </summary>
    public static void Visit(SocialManager.SocialData _friend)
    {
        Player.Current.Save(false, false);
        if (friend == null)
        {
            var holder = new GameObject("Friend");
            holder.SetActive(false);
            friend = holder.AddComponent<Player>();
            holder.AddComponent<PlayerItems>();
            holder.AddComponent<Mimenia.SDK.Entities.PlayerEntities>();
        }
        friend.LoadFriend(_friend);
    }

    /// <summary>
    /// Back to the player's own farm, saved with what it received during the visit; with _reload its saved
    /// data are read again, so that the windows and the map show it as after a load.
    /// </summary>
    public static void ReturnHome(bool _reload)
    {
        Player.Current.Activate();
        Player.Current.Save(false, false);
        if (_reload)
            Player.Current.Load();
    }
}
