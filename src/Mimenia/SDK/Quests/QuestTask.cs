using Mimenia.SDK.Items;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Что требует заказ: предмет и его количество.
    /// </summary>
    [System.Serializable]
    public sealed class QuestTask : Item
    {
        public QuestTask() { }

        public QuestTask(JsonObject _data)
            : base(_data) { }
    } // class QuestTask
} // namespace Mimenia.SDK.Quests
