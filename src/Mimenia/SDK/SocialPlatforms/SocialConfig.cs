/*
 * Static holders for social and leaderboard IDs, both empty by default.
 */
namespace Mimenia.SDK.SocialPlatforms
{
    public static class SocialConfig
    {
        public static string SOCIAL_ID = string.Empty;
        public static string LEADERBOARD_ID = string.Empty;
    }
}
