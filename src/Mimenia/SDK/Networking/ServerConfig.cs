/*
 * Static networking settings: the server base address and profile path, the content address, flags
 * for storing the profile on the server and locally, loading and repeat timeouts, a salt string,
 * and a factory for the parameters sent with saved data.
 */
using Mimenia.SDK.Networking;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Networking
{
    public static class ServerConfig
    {
        public static string uServer = "http://ft.game-server.example/";
        public static string uProfile = "hf/profiles/index2.php";

        public static string contentURL = "http://content.game-server.example/content/";

        public static bool storeProfileOnServer = true;
        public static bool storeLocalProfile = true;

        public static readonly float LOADING_TIMEOUT = 10f;
        public static readonly float REPEAT_TIMEOUT = 5f;

        public static string Sole = "YOUR_SALT_HERE";

        public static MessageArgs SavedParams
        {
            get
            {
                // A fresh MessageArgs is built on each read, so callers can add entries without
                // affecting one another.
                var parms = new MessageArgs();
                // Carries the current player's user ID under the guid key.
                parms.Add(StoreParamName.guid, Player.Current.UserId);
                return parms;
            }
        }

        public const string EDITOR_SERVER_FOLDER_FORMAT = "/Resources/Islands/";
        private const string TEST_ENEMY_ID = "0";
    }
}
