using System.Collections.Generic;

namespace Mimenia.SDK.Networking
{
    /// <summary>
    /// The named parameters of a request to the server.
    /// </summary>
    public class MessageArgs : Dictionary<StoreParamName, string>
    {
    }
}
