/// <summary>
/// Window opened with a quest actions order; the skip flag defaults to true.
/// </summary>
public interface IQuestWindow {
    void Open(QuestActionsOrder _order, bool _skip = true);
}
