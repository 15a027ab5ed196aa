namespace Mimenia.SDK.Plugins
{
    /// <summary>
    /// Why items were added or removed; handed to the item events for the statistics.
    /// </summary>
    public enum StatisticTag
    {
        NONE,
        LEVELUP,
        PURCHASE,
        BUY_DIALOG_ITEMS,
        RECIPE,
        Reward,
        TUTORIAL,
    } // enum StatisticTag
} // namespace Mimenia.SDK.Plugins
