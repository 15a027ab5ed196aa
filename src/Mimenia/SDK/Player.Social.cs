using Mimenia.SDK.SocialPlatforms;

namespace Mimenia.SDK
{
    public partial class Player
    {
        /// <summary>
        /// Facebook may be used here: its login, the level-up post and the pause window of the browser build.
        /// </summary>
        public static bool FBAvailible = true;

        /// <summary>
        /// Loads this player as a friend's farm: it takes the friend's id and level, all that the social
        /// network tells, and becomes the active player; the load events go out as for a saved player.
        /// </summary>
        public void LoadFriend(SocialManager.SocialData _friend)
        {
            bool isFirstLoad = !Loaded;
            if (OnBeforeLoad != null) OnBeforeLoad(this, isFirstLoad);
            foreach (PlayerStored stored in GetComponents<PlayerStored>()) stored.Player = this;
            UserId = _friend.id;
            _level = _friend.level;
            Loaded = true;
            Activate();
            if (OnLoaded != null) OnLoaded(this, isFirstLoad);
            if (OnAfterLoaded != null) OnAfterLoaded(this, isFirstLoad);
        }
    }
}
