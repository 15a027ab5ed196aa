namespace Mimenia.SDK.Networking
{
    /// <summary>
    /// Names of the parameters that a stored request carries.
    /// </summary>
    public enum StoreParamName
    {
        guid
    }
}
