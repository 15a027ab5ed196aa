namespace Mimenia.SDK
{
    /// <summary>
    /// The kinds of an item's description; Defaults holds the default text of each kind, by index.
    /// </summary>
    public static class ItemDescription
    {
        public enum Type
        {
            Selection,
        }

        public static readonly string[] Defaults = { string.Empty };
    } // class ItemDescription
} // namespace Mimenia.SDK
