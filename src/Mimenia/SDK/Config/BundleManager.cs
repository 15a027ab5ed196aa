using UnityEngine;

namespace Mimenia.SDK.Config
{
    /// <summary>
    /// Settings of the build: the ad unit, the ad keywords and the store page.
    /// </summary>
    public static class BundleManager
    {
        /// <summary>
        /// Set per build; none here.
        /// </summary>
        public static string GoogleInterstitialId = string.Empty;

        public static string[] AdsKeywords = { "farm", "town" };

        /// <summary>
        /// The game's page in the store, where the subscription is managed too.
        /// </summary>
        public static string AppLink()
        {
            return "https://play.google.com/store/apps/details?id=" + CurrentBundle.identifier;
        }
    }
}
