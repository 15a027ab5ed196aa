/*
 * Drives a whole session without a screen. It builds the scene, runs one frame and reports whether
 * the save was new, then plays the intro tutorial, grows the wheat field and plays the first
 * quest. Next it samples the traffic seven times over a minute of game time, and finally quits and
 * prints how long each saved string is. Every step runs on EngineLoop time, and the helpers stand
 * in for the taps and button presses a player would make.
 */
using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// The start: builds the scene, plays the game for a while as a player would, and prints what happened.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] _args)
        {
            GameScene.Build();
            EngineLoop.RunFrame(0.1f);
            // Player.Current is read only after the first frame has run.
            Player player = Player.Current;
            // A level of 1 with no experience is taken as a fresh player, and anything else as a
            // loaded save.
            bool isNew = player.level == 1 && player.Items.Experience.Count == 0;
            Print(isNew ? "Started" : "Loaded");

            EntityProducer field = player.Entities.GetEntities<EntityProducer>().Find(e => e.EntityData.name == "Wheat field");
            PlayTutorial(field);

            player.Items.AddItem(ItemDatabase.instance.expId, 130, null, StatisticTag.Reward);
            player.Items.AddItem(4, 2, null, StatisticTag.Reward);
            // The field's job is started after the experience and the two items of id 4 have been
            // added.
            bool started = field.StartJob();
            EngineLoop.Run(31f);
            // The string is built left to right, so IsReady is read before TryCollect collects.
            Console.WriteLine("Wheat field: started " + started + ", ready after 31 s " + field.IsReady() + ", collected " + field.TryCollect(null));

            PlayQuest(player);
            CarSpawner cars = UnityEngine.Object.FindObjectOfType<CarSpawner>();
            // Traffic is printed once now and again after each of six 10-second runs, giving seven
            // lines over 60 seconds.
            PrintTraffic(cars, player);
            for (int i = 0; i < 6; i++)
            {
                EngineLoop.Run(10f);
                PrintTraffic(cars, player);
            }
            Print("Played");

            // Quit comes before the saved strings are read. A key with nothing saved gives an
            // empty string, so its length shows as 0.
            EngineLoop.Quit();
            Console.WriteLine("Saved: " + string.Join(", ", new[] { "plr", PlayerItems.NameShort, PlayerEntities.NameShort }.Select(k => k + "=" + PlayerPrefs.GetString(k).Length + " chars")));
        }

        /// <summary>The intro tutorial of a new player: its dialog is read on, and the field it points at is tapped.</summary>
        private static void PlayTutorial(EntityProducer _field)
        {
            GameObject holder = GameObject.Find("Tutorial Intro");
            Tutorial intro = holder != null ? holder.GetComponent<Tutorial>() : null;
            // Without an active object named Tutorial Intro that carries a Tutorial, nothing is
            // played or printed.
            if (intro == null) return;
            EngineLoop.RunFrame(0.1f);
            if (intro.IsPlaying)
            {
                Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UITutorialInterface>().NextButton.onClick.Invoke();
                // The 1.1 seconds cover the tutorial's one-second wait before the camera move and
                // the tap dialog.
                EngineLoop.Run(1.1f);
                // The tap answers the stage that waits for a click on an entity.
                Tap(_field);
                EngineLoop.Run(1f);
            }
            Console.WriteLine("Tutorial: " + intro.name + " played " + Tutorials.PlayCount(intro) + " time(s), playing now " + intro.IsPlaying);
        }

        /// <summary>The first quest: the pending one is begun, and its objectives are played (the board repaired through its tap and offer).</summary>
        private static void PlayQuest(Player _player)
        {
            _player.Quests.QuestPendingBegin();
            EntityBoard board = _player.Entities.GetEntity<EntityBoard>();
            if (board != null && !board.IsRepaired)
            {
                // A tap on the broken board offers its repair; the offer's button repairs it.
                Tap(board);
                // The first UIDialogButton of the shown dialog is pressed, which is the repair
                // offer.
                Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UIDialog>().GetComponentInChildren<UIDialogButton>().Button.onClick.Invoke();
            }
            bool repaired = board != null && board.IsRepaired;
            EngineLoop.Run(1f);
            EntityCircus circus = _player.Entities.GetEntity<EntityCircus>();
            int done = 0;
            if (circus != null)
            {
                // The loop walks over a copy, so it doesn't depend on circus.Tasks staying
                // unchanged while tasks are completed.
                foreach (QuestInfo task in circus.Tasks.ToArray())
                {
                    // Null tasks are skipped, and only completions that return true are counted.
                    if (task != null && circus.CompleteTask(task)) done++;
                }
            }
            EngineLoop.Run(1f);
            // A quest appears under running once for each of its current objectives.
            Console.WriteLine("Quests: board repaired " + repaired + ", circus tasks done " + done
                + ", complete: " + string.Join(", ", QuestDatabase.Instance.entries.OfType<QuestData>().Where(q => _player.Quests.IsComplete(q)).Select(q => q.name))
                + ", running: " + string.Join(", ", _player.Quests.AllQuests.SelectMany(l => l.GetCurrents()).Select(o => o.OwnerQuest.name)));
        }

        /// <summary>Where the cars and the walking citizens are now.</summary>
        private static void PrintTraffic(CarSpawner _cars, Player _player)
        {
            // Without a spawner, or with a null Existing list, no cars are listed.
            var cars = _cars != null && _cars.Existing != null ? _cars.Existing.Select(u => "car at " + u.transform.position) : Enumerable.Empty<string>();
            // Only entities whose view holds a Unit that is moving count as walkers.
            var walkers = _player.Entities.GetEntities().Select(e => e.GetViewComponentInChildren<Unit>()).Where(u => u != null && u.IsMoving).Select(u => u.name + " at " + u.transform.position);
            Console.WriteLine("Traffic at " + Time.time.ToString("0") + " s: " + string.Join("; ", cars.Concat(walkers)));
        }

        /// <summary>A tap on the entity, as the event system hands it to the camera.</summary>
        private static void Tap(EntityBase _entity)
        {
            // The click is built by hand with its press raycast pointing at the entity, and it
            // goes straight to the camera, so no real raycast is made.
            GameCamera.Instance.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = _entity.gameObject } });
        }

        private static void Print(string _what)
        {
            Player player = Player.Current;
            // Items with a count of zero are left out, and each entity is listed by name with its
            // view's position.
            Console.WriteLine(_what + ": level " + player.level + ", experience " + player.Items.Experience.Count + ", items: "
                + string.Join(", ", ItemDatabase.instance.entries.Where(e => player.Items.ItemCount(e.id) != 0).Select(e => e.name + " " + player.Items.ItemCount(e.id)))
                + "; map: " + string.Join(", ", player.Entities.GetEntities().Select(e => e.EntityData.name + " at " + e.ViewObjectPosition)));
        }
    }
}
