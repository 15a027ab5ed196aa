namespace Mimenia.SDK
{
    /// <summary>
    /// Marker base type; adds no members to PlayerStored.
    /// </summary>
    public abstract class PlayerStoredOptional : PlayerStored
    {
    } // class PlayerStoredOptional
} // namespace Mimenia.SDK
