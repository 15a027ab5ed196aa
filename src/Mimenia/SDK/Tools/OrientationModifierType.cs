namespace Mimenia.SDK.Tools
{
    /// <summary>
    /// What OrientationModifier does to an object for an orientation.
    /// </summary>
    public enum OrientationModifierType
    {
        On,
        Off,
        Move,
        Resize,
        MovePivot,
        Rotation,
    } // enum OrientationModifierType
} // namespace Mimenia.SDK.Tools
