using UnityEngine.Purchasing;

namespace Mimenia.SDK.Config
{
    /// <summary>
    /// The platform the build sells on, as the store module names it; NONE until it is known.
    /// </summary>
    public struct PlatformTypes
    {
        public static readonly PlatformTypes NONE = new PlatformTypes();

        private AppStore store;

        public static implicit operator PlatformTypes(AppStore _store)
        {
            return new PlatformTypes { store = _store };
        }

        public override string ToString()
        {
            return store.ToString();
        }
    }
}
