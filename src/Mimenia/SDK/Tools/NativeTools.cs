using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    /// Calls of the device.
    /// </summary>
    public static partial class NativeTools
    {
        public static void OpenURL(string _url)
        {
            Application.OpenURL(_url);
        }
    }
}
