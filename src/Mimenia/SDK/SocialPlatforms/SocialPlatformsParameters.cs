/*
 * Maps achievement keys to platform achievement ids through a static dictionary. On an unknown
 * key, TryGetValue overwrites the initial empty string with null, so GetAchievementIdByKey returns
 * null. A null key makes TryGetValue throw ArgumentNullException.
 */
using System.Collections.Generic;
namespace Mimenia.SDK.SocialPlatforms
{
    public static class SocialPlatformsParameters
    {
        public const string ACHIEVEMENT_TEST_KEY = "";

        public const string LEADERBOARD_ID = "";

        private const string ACH_TEST_ID = "";

        private static readonly Dictionary<string, string> achievementsDictionary = new Dictionary<string, string>
        {
            {
                string.Empty,
                string.Empty
            }
        };

        public static string GetAchievementIdByKey(string achevementKey)
        {
            var result = string.Empty;
            achievementsDictionary.TryGetValue(achevementKey, out result);
            return result;
        }
    }
}
