namespace Mimenia.SDK.Items
{
    public enum ItemCategory : byte
    {
        None,
        DEFAULT,
        Currency,
        Spell,
    } // enum ItemCategory

    /// <summary>
    /// How the arrival of items is shown: the normal effect, a drop, or nothing.
    /// </summary>
    public enum DisplayType
    {
        Normal,
        Hidden,
        Drop,
        /// <summary>Flies to the item's counter indicator.</summary>
        COUNTER_INDICATOR,
        /// <summary>A text with the item's sprite.</summary>
        TEXT_SPRITE,
    } // enum DisplayType

    /// <summary>
    /// NoCheck adds and signals; SkipCallback adds silently, without item events or effects;
    /// SignalAndSave signals and then saves the player.
    /// </summary>
    public enum ProcessMethod
    {
        NoCheck,
        SkipCallback,
        SignalAndSave,
    } // enum ProcessMethod
} // namespace Mimenia.SDK.Items
