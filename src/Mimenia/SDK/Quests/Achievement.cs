using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Достижение: сколько предметов одного вида (Item) получил игрок, с порогами уровней и наградой за каждый.
    /// level - сколько наград взято; done - порог следующего уровня пройден, и его награда ждёт.
    /// </summary>
    [Serializable]
    public class Achievement
    {
        [Serializable]
        public class Level
        {
            public int Count;
            public Item Reward = new Item();
        }

        /// <summary>
        /// The tag of the title.
        /// </summary>
        public string name;
        public int Item;
        public List<Level> levels = new List<Level>();

        [NonSerialized]
        public int level;
        [NonSerialized]
        public int progress;

        public bool RewardDone
        {
            get { return level >= levels.Count; }
        }

        public bool done
        {
            get { return !RewardDone && progress >= levels[level].Count; }
        }

        /// <summary>
        /// Ready ones first, then those under way, the finished last; otherwise in the order of the list.
        /// </summary>
        public static int compare(Achievement _l, Achievement _r)
        {
            int order = Rank(_l) - Rank(_r);
            List<Achievement> all = AchievementManager.Instance.Achivements;
            return order != 0 ? order : all.IndexOf(_l) - all.IndexOf(_r);
        }

        private static int Rank(Achievement _achievement)
        {
            return _achievement.done ? 0 : _achievement.RewardDone ? 2 : 1;
        }
    } // class Achievement
} // namespace Mimenia.SDK.Quests
