using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Достижения игрока (на объекте игрока): считает полученные им предметы, выдаёт награды уровней и сообщает,
    /// награда какого уровня ждёт. Окно достижений открывается с уровня игрока appearLevel.
    /// </summary>
    public class AchievementManager : PlayerStored
    {
        public new const string NameShort = "ach";
        public new const string NameFull = "Achievements";

        public static AchievementManager Instance
        {
            get { return Player.Current != null ? Player.Current.Achievements : null; }
        }

        /// <summary>
        /// The highest level whose reward waits (-1 for none) changed.
        /// </summary>
        public event Action<int> OnAchievementReady;

        public int appearLevel = 1;
        public List<Achievement> Achivements = new List<Achievement>();

        private int readyLevel = -1;

        public bool IsUnlocked
        {
            get { return Player.level >= appearLevel; }
        }

        public int GetDoneAchievementLevel()
        {
            int ready = -1;
            foreach (Achievement achievement in Achivements)
            {
                if (achievement.done) ready = Mathf.Max(ready, achievement.level);
            }
            return ready;
        }

        /// <summary>
        /// Gives the waiting reward of the achievement and moves it to its next level.
        /// </summary>
        public void TakeReward(Achievement _achievement)
        {
            if (!_achievement.done) return;
            Item reward = _achievement.levels[_achievement.level].Reward;
            _achievement.level++;
            Player.Items.AddItem(reward.id, reward.Count, null, StatisticTag.Reward, ProcessMethod.SignalAndSave);
            Refresh();
        }

        private void OnEnable()
        {
            PlayerItems.ItemsUpdatedEventGlobal += OnItemsUpdated;
        }

        private void OnDisable()
        {
            PlayerItems.ItemsUpdatedEventGlobal -= OnItemsUpdated;
        }

        private void OnItemsUpdated(Player _player, int _id, int _change, StatisticTag _tag)
        {
            if (_player != Player || _change <= 0) return;
            foreach (Achievement achievement in Achivements)
            {
                if (achievement.Item == _id) achievement.progress += _change;
            }
            Refresh();
        }

        private void Refresh()
        {
            int ready = GetDoneAchievementLevel();
            if (ready == readyLevel) return;
            readyLevel = ready;
            OnAchievementReady.Execute(ready);
        }

        /// <summary>
        /// {"l": levels taken, "p": progress}, in the order of the list.
        /// </summary>
        public override JsonObject Serialize()
        {
            return new JsonObject
            {
                { "l", new JsonArray(Achivements.ConvertAll(_a => (object)_a.level)) },
                { "p", new JsonArray(Achivements.ConvertAll(_a => (object)_a.progress)) }
            };
        }

        public override void Deserialize(JsonObject _data)
        {
            JsonArray levels = JSONHelper.Get(_data, "l", new JsonArray());
            JsonArray progress = JSONHelper.Get(_data, "p", new JsonArray());
            for (int i = 0; i < Achivements.Count; i++)
            {
                Achivements[i].level = i < levels.Count ? Convert.ToInt32(levels[i]) : 0;
                Achivements[i].progress = i < progress.Count ? Convert.ToInt32(progress[i]) : 0;
            }
            Refresh();
        }
    } // class AchievementManager
} // namespace Mimenia.SDK.Quests
