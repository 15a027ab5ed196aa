using System;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Хранитель заказов игрока (QuestInfo); сообщает о каждом сданном заказе.
    /// </summary>
    public abstract class TaskManagerBasic : PlayerStored
    {
        public static event Action<TaskManagerBasic, QuestInfo> OnGlobalQuestComplete;

        /// <summary>
        /// Where the player does these orders, for the camera.
        /// </summary>
        public abstract EntityBase GetTarget();

        protected void QuestCompleted(QuestInfo _quest)
        {
            OnGlobalQuestComplete.Execute(this, _quest);
        }
    } // class TaskManagerBasic
} // namespace Mimenia.SDK.Quests
