/*
 * Keeps the player's quests: one Line of running QuestActionsOrder objects per category, the ids
 * of handed-in quests, and at most one Pending offer. Check decides what starts; it runs after a
 * level-up, after the pending quest is taken, after a completion and after loading. Begin creates
 * the quest's Holder object under this component and restores its stage progress; Complete pays
 * the reward, and Remove destroys the object and records the id. The save keeps the done ids and,
 * for each running order, its active stage and per-stage progress.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tutorial;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Квесты игрока: идущие (по линиям), сданные и ожидающий (тот, что предлагается игроку).
    /// Квест становится доступен по уровню и сданным RequiredQuests; с UsePending он ждет, пока игрок
    /// его примет (QuestPendingBegin), иначе начинается сразу.
    /// </summary>
    public class PlayerQuests : PlayerStored
    {
        public new const string NameShort = "qst";
        public new const string NameFull = "Quests";

        /// <summary>
        /// The quests of one category being played.
        /// </summary>
        public class Line
        {
            public readonly QuestCategory Category;
            private readonly List<QuestActionsOrder> currents = new List<QuestActionsOrder>();

            public Line(QuestCategory _category)
            {
                Category = _category;
            }

            public List<QuestActionsOrder> GetCurrents()
            {
                return currents;
            }
        }

        /// <summary>
        /// Begin, Remove and Find index this list by (int)Category, so the category values must run
        /// from 0 without gaps.
        /// </summary>
        public readonly List<Line> AllQuests = new List<Line>(Array.ConvertAll((QuestCategory[])Enum.GetValues(typeof(QuestCategory)), _category => new Line(_category)));

        private readonly List<int> done = new List<int>();

        /// <summary>
        /// The quest offered to the player, waiting to be taken.
        /// </summary>
        public QuestData Pending { get; private set; }

        private void Awake()
        {
            Player.OnLevelUp += OnLevelUp;
        }

        private void OnDestroy()
        {
            Player.OnLevelUp -= OnLevelUp;
        }

        private void OnLevelUp(Player _player)
        {
            if (_player == Player) Check();
        }

        public bool IsComplete(QuestData _quest)
        {
            return _quest != null && done.Contains(_quest.id);
        }

        /// <summary>
        /// The player took the pending quest: it begins.
        /// </summary>
        public void QuestPendingBegin()
        {
            QuestData quest = Pending;
            if (quest == null) return;
            // Pending is cleared before Check, so Check can offer the next waiting quest in its
            // place.
            Pending = null;
            Begin(quest);
            Check();
        }

        /// <summary>
        /// Starts the quest from its first stage, or from its saved progress.
        /// </summary>
        public QuestActionsOrder Begin(QuestData _quest, JsonObject _saved = null)
        {
            QuestActionsOrder order = Instantiate(_quest.Holder, transform).GetComponent<QuestActionsOrder>();
            order.Init(_quest);
            AllQuests[(int)_quest.Category].GetCurrents().Add(order);
            // Saved progress is applied before order.Begin, so the order starts with its finished
            // stages already marked. Indices beyond the current quest's acts or stages are
            // skipped.
            JsonArray acts = _saved.Get<JsonArray>("s", null);
            for (int a = 0; acts != null && a < acts.Count && a < order.Acts.Count; a++)
            {
                JsonArray stages = (JsonArray)acts[a];
                for (int s = 0; s < stages.Count && s < order.Acts[a].Stages.Count; s++)
                {
                    TutorialStage stage = order.Acts[a].Stages[s];
                    JsonObject data = (JsonObject)stages[s];
                    if (stage is QuestLogic) ((QuestLogic)stage).Deserialize(data);
                    else if (data.Get("ok", false)) stage.Complete();
                }
            }
            // The second argument tells listeners whether this is a fresh start (true) or a
            // restore from a save (false). The order then resumes at saved stage "a", which
            // defaults to 0.
            CBQuestManager.QuestBegin(order, _saved == null);
            order.Begin(_saved.Get("a", 0));
            return order;
        }

        /// <summary>
        /// Pays the reward of a finished quest and offers the next ones.
        /// </summary>
        internal void Complete(QuestActionsOrder _order)
        {
            Player.Items.AddItems(_order.OwnerQuest.Reward, null, StatisticTag.Reward);
            CBQuestManager.QuestComplete(_order);
            Remove(_order);
            // Check runs after Remove has recorded the id, so quests listing this one in
            // RequiredQuests can start now.
            Check();
        }

        internal void Remove(QuestActionsOrder _order)
        {
            // An order that is not running stops here, so a second Remove of the same order does
            // nothing.
            if (!AllQuests[(int)_order.OwnerQuest.Category].GetCurrents().Remove(_order)) return;
            // Only a finished order counts as done. An order removed unfinished can be started
            // again by Check.
            if (_order.IsComplete) done.AddOnce(_order.OwnerQuest.id);
            Destroy(_order.gameObject);
        }

        private QuestActionsOrder Find(QuestData _quest)
        {
            return AllQuests[(int)_quest.Category].GetCurrents().Find(_order => _order.OwnerQuest == _quest);
        }

        /// <summary>
        /// Offers or begins the quests that became available.
        /// </summary>
        private void Check()
        {
            // Only the current player's quests are offered or started.
            if (!Player.IsCurrent()) return;
            foreach (QuestData quest in QuestDatabase.Instance.entries)
            {
                if (IsComplete(quest) || quest == Pending || Find(quest) != null) continue;
                // With LevelBinding, the player's level must equal quest.Level exactly. For
                // example, with quest.Level 5, a player at level 6 is skipped, although without
                // the binding they would pass.
                if (Player.level < quest.Level || (quest.LevelBinding && Player.level != quest.Level)) continue;
                if (!Array.TrueForAll(quest.RequiredQuests, IsComplete)) continue;
                // Quests are visited in database order. At most one waits as Pending, so later
                // pending quests wait for a later Check.
                if (!quest.UsePending) Begin(quest);
                else if (Pending == null)
                {
                    Pending = quest;
                    CBQuestManager.QuestPending(quest);
                }
            }
        }

        /// <summary>
        /// {"done": [ids], "run": [{"id", "a": stage, "s": [[step progress] per stage]}]}; the pending
        /// quest is offered again after loading.
        /// </summary>
        public override JsonObject Serialize()
        {
            JsonArray run = new JsonArray();
            foreach (Line line in AllQuests)
            {
                foreach (QuestActionsOrder order in line.GetCurrents())
                {
                    JsonArray acts = new JsonArray();
                    foreach (QuestActions act in order.Acts)
                    {
                        acts.Add(new JsonArray(act.Stages.ConvertAll(_stage => (object)(_stage is QuestLogic
                            ? ((QuestLogic)_stage).Serialize()
                            : _stage.IsComplete ? new JsonObject { { "ok", true } } : new JsonObject()))));
                    }
                    run.Add(new JsonObject { { "id", order.OwnerQuest.id }, { "a", order.ActiveIndex }, { "s", acts } });
                }
            }
            return new JsonObject { { "done", new JsonArray(done.ConvertAll(_id => (object)_id)) }, { "run", run } };
        }

        public override void Deserialize(JsonObject _data)
        {
            foreach (Line line in AllQuests)
            {
                foreach (QuestActionsOrder order in line.GetCurrents())
                {
                    // Existing orders are stopped and destroyed first, so loading replaces the
                    // current state instead of adding to it.
                    if (order.Active != null) order.Active.Stop();
                    Destroy(order.gameObject);
                }
                line.GetCurrents().Clear();
            }
            done.Clear();
            Pending = null;
            foreach (object id in _data.Get("done", new JsonArray()))
            {
                done.Add(id.Cast(-1));
            }
            foreach (object quest in _data.Get("run", new JsonArray()))
            {
                // Running orders and the done ids are restored before Check. Otherwise Check would
                // begin these quests again, or offer quests that are already done.
                Begin(QuestDatabase.Instance[((JsonObject)quest).Get("id", -1)], (JsonObject)quest);
            }
            Check();
        }
    } // class PlayerQuests
} // namespace Mimenia.SDK.Quests
