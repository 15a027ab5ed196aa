/// <summary>
/// База квестов (QuestData).
/// </summary>
public class QuestDatabase : Database
{
    public static QuestDatabase Instance
    {
        get { return GetFirstInstance<QuestDatabase>(); }
    }

    public new QuestData this[int _id]
    {
        get { return (QuestData)base[_id]; }
    }

    /// <summary>
    /// Casts the byte to QuestCategory and returns its name: 0 gives "Main", 1 gives "Side", and
    /// other values give their digits.
    /// </summary>
    public override string GetCategory(byte _index)
    {
        return ((QuestCategory)_index).ToString();
    }
} // class QuestDatabase
