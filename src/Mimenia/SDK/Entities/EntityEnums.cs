namespace Mimenia.SDK.Entities
{
    public enum EntityCategory : byte
    {
        None,
        House,
        Farm,
        Factory,
        Paddock,
        Animal,
        Decoration,
        Garbage,
        Clicker,
        Customer,
        Special,
    } // enum EntityCategory

    public enum EntityState
    {
        NONE,
        IDLE,
        PRODUCE,
        BUILD,
        BROKEN,
    } // enum EntityState

    /// <summary>
    /// The kind of work a producer's job queue does.
    /// </summary>
    public enum EntityJobCategory
    {
        None,
        Craft,
        Grow,
        Feed,
        Build,
    } // enum EntityJobCategory
} // namespace Mimenia.SDK.Entities
