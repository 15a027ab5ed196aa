/*
 * Gives the player the AchievementManager component on its own game object.
 */
using Mimenia.SDK.Quests;

namespace Mimenia.SDK
{
    public partial class Player
    {
        public AchievementManager Achievements
        {
            // Not cached, so GetComponent runs on every read.
            get { return GetComponent<AchievementManager>(); }
        }
    }
}
