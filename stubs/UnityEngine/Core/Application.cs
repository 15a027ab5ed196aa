// Stand-in for UnityEngine.Application, SystemInfo, Screen and Input: fixed facts of a desktop host with no network; Input holds what a test or the example sets.
using System;

namespace UnityEngine
{

    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.game";
        public static string productName { get; set; } = "Game";
        public static string unityVersion
        {
            get { return "stand-in"; }
        }
        public static string buildGUID
        {
            get { return ""; }
        }
        public static string installerName
        {
            get { return ""; }
        }
        public static ApplicationInstallMode installMode
        {
            get { return ApplicationInstallMode.Unknown; }
        }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// No network: NotReachable unless a test says otherwise.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        /// <summary>
        /// Nothing opens a page here: the address is logged.
        /// </summary>
        public static void OpenURL(string _url)
        {
            Debug.Log("Open URL: " + _url);
        }

        public static string[] GetBuildTags()
        {
            return new string[0];
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
        public static int graphicsMemorySize
        {
            // Unity reports the device's graphics memory in megabytes; here it is always 0, as
            // processorFrequency is.
            get { return 0; }
        }
        public static string processorType
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); }
        }
        public static int processorFrequency
        {
            get { return 0; }
        }
        public static string operatingSystem
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }
        /// <summary>
        /// Unity gives an identifier derived from the device's hardware; here it is the machine
        /// name, which two hosts can share.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }
        public static string deviceModel
        {
            get { return "stand-in"; }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }
    }

    public static class Input
    {
        private static readonly bool[] s_Buttons = new bool[3];
        private static readonly int[] s_Changed = new int[3];

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Button state comes only from these arrays, never from a real mouse, unlike Unity, which
        /// reads the device each frame.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return s_Buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Buttons[button] && s_Changed[button] == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !s_Buttons[button] && s_Changed[button] == Time.frameCount && Time.frameCount > 0;
        }
    }
}
