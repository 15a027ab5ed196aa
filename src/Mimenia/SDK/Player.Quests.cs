using Mimenia.SDK.Quests;

namespace Mimenia.SDK
{
    public partial class Player
    {
        private PlayerQuests quests;
        private Tasks tasks;

        /// <summary>
        /// The player's quests (QuestData): running, done and pending.
        /// </summary>
        public PlayerQuests Quests
        {
            get { return quests != null ? quests : (quests = GetComponent<PlayerQuests>()); }
        }

        /// <summary>
        /// The player's orders (QuestInfo).
        /// </summary>
        public Tasks Tasks
        {
            get { return tasks != null ? tasks : (tasks = GetComponent<Tasks>()); }
        }
    } // class Player
} // namespace Mimenia.SDK
