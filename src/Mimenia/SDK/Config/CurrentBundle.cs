/*
 * Static accessors for the running build's details. fullInfo combines device, memory, language,
 * install, social and purchase figures into one multi-line text. platform works out the store
 * lazily from Unity IAP and caches it. revision is a plain field that anyone can set and that
 * appears in the text.
 */
using System;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Networking;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Mimenia.SDK.Config
{
    public static class CurrentBundle
    {
        private static PlatformTypes _platform;

        public static string version => Application.version;
        public static string identifier => Application.identifier;
        public static string name => Application.productName;

        public static string fullInfo
        {
            get
            {
                var args = Application.GetBuildTags();

                // Tags are joined with a trailing semicolon each, e.g. {"a", "b"} becomes "a;b;".
                string buildTags = string.Empty;

                foreach (var tag in args)
                {
                    buildTags = buildTags + tag + ";";
                }

                // Each placeholder number is the zero-based position in the argument list below,
                // e.g. {14} is Application.version and {22} is revision.
                return string.Format(
                    "device: {0} {1} {2} proc: {11} \r\n" +
                    "lang: device:{12} game:{18}\r\n" +
                    "memory: base {3} video {4} \r\n" +
                    "proc: {6} MHz os: {5}\r\n" +
                    "bundle: {8} v.{14}({22}) for {21} u{13}\r\n" +
                    "inst: {9} - {10}  {24}\r\n" +
                    "UDID: {23} \r\n" +
                    "IMEI: {16}  \r\n" +
                    "FBID: {17} IAP: amo: {19} pcs:{20}\r\n",

                    SystemInfo.deviceModel,
                    SystemInfo.deviceName,
                    SystemInfo.deviceType.ToString(),
                    SystemInfo.systemMemorySize,
                    SystemInfo.graphicsMemorySize,
                    SystemInfo.operatingSystem,
                    SystemInfo.processorFrequency,
                    Application.buildGUID,
                    identifier,
                    Application.installerName,
                    Application.installMode.ToString(),
                    SystemInfo.processorType.ToString(),
                    Application.systemLanguage,
                    Application.unityVersion,
                    Application.version,
                    buildTags,
                    NativeTools.IMEI,
                    String.IsNullOrEmpty(SocialManager.id) ? "n/c" : SocialManager.id,
                    Language.CurrentLanguage.ToString(),
                    BankBundles.BuySum,
                    BankBundles.BuyCount,
                    platform.ToString(),
                    revision,
                    SystemInfo.deviceUniqueIdentifier,
                    Application.identifier
                );
            }
        }

        public static PlatformTypes platform
        {
            get
            {
                // NONE means unset; the first read asks StandardPurchasingModule for its appStore
                // and caches it, and it asks again on every read while the value is still NONE.
                if (_platform.Equals(PlatformTypes.NONE))
                {
                    StandardPurchasingModule pm = StandardPurchasingModule.Instance();
                    _platform = pm.appStore;
                }

                return _platform;
            }
            set => _platform = value;
        }

        /// <summary>
        /// Shown in brackets after the version in fullInfo; defaults to 0.
        /// </summary>
        public static int revision = 0;
    }
}
