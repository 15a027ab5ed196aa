namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Кто дал заказ: бонусный, житель, корабль, животное.
    /// </summary>
    public enum QuestType
    {
        Bonus,
        Citizen,
        Boat,
        Animal
    }

    /// <summary>
    /// Started - только что выдан, Active - выполняется, Complete - сдан.
    /// </summary>
    public enum QuestState
    {
        None,
        Started,
        Active,
        Complete
    }

    /// <summary>
    /// Как показывать награду заказа.
    /// </summary>
    public enum QuestRewardVisibility
    {
        None,
        Normal
    }

    /// <summary>
    /// Генераторы заказов с постоянным id в TaskDatabase.
    /// </summary>
    public enum TaskType
    {
        InstaFeed = 0
    }
} // namespace Mimenia.SDK.Quests
