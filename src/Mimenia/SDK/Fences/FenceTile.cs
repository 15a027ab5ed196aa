namespace Mimenia.SDK.Fences
{
    /// <summary>
    /// One tile of a house fence.
    /// </summary>
    [System.Serializable]
    public class FenceTile
    {
    }
}
