namespace Mimenia.SDK.Items
{
    /// <summary>
    /// The categories of an item as its arrival effect sees them: an item of any category flies to its counter
    /// indicator, one of none is shown as a text with its sprite.
    /// </summary>
    public static class EffectCategory
    {
        public const ItemCategory NONE = ItemCategory.None;
    }
}
