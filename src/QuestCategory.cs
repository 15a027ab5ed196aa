/// <summary>
/// Линия квестов: основная и побочная.
/// </summary>
public enum QuestCategory
{
    Main,
    Side
}
