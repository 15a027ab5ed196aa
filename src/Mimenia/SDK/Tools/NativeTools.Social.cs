namespace Mimenia.SDK.Tools
{
    public static partial class NativeTools
    {
        /// <summary>
        /// The phone's IMEI; empty on a device with no phone, as here.
        /// </summary>
        public static string IMEI
        {
            get { return string.Empty; }
        }
    }
}
