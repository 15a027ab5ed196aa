/*
 * Builds tutorials in code and checks how their stages drive the game. NewTutorial makes a fresh
 * start, stops the intro and attaches an empty Tutorial to a child object. Stage appends a stage
 * of a given type and applies an optional setter, and TargetField adds a first stage that makes
 * the field the target. Each test then calls Begin and acts on the game directly (taps, clicks,
 * items, saves, time). It asserts which stage is current, whether a stage completed, and what the
 * stages did to windows, entities, camera or audio. The asserts show stages running in the order
 * the Stage calls add them, so that order is each test's script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Looked up through the GUI manager on every read, so it always returns the window of the
        /// current start.
        /// </summary>
        static UITutorialInterface Window
        {
            get { return GUIManager.Instance.GetWindow<UITutorialInterface>(); }
        }

        /// <summary>
        /// The first producer whose data id is 11, read afresh each time. First throws if there is
        /// none, and once the field has been packed and replaced, this returns the new entity.
        /// </summary>
        static EntityProducer Field
        {
            get { return Player.Current.Entities.GetEntities<EntityProducer>().First(e => e.EntityData.id == 11); }
        }

        /// <summary>A new start with the intro stopped, and an empty tutorial beside it.</summary>
        static Tutorial NewTutorial()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            return GameScene.Child(scene, "Test tutorial").AddComponent<Tutorial>();
        }

        /// <summary>
        /// GameScene.Stage adds the stage to the tutorial. The optional setter runs right after,
        /// before Begin, so its settings are in place when the stage is reached.
        /// </summary>
        static T Stage<T>(Tutorial _tutorial, Action<T> _set = null) where T : TutorialStage
        {
            T stage = GameScene.Stage<T>(_tutorial);
            if (_set != null) _set(stage);
            return stage;
        }

        /// <summary>The first stage of the test tutorials: the wheat field becomes the target.</summary>
        static void TargetField(Tutorial _tutorial)
        {
            // The lambda runs only when the stage is reached, so Field is looked up at that moment
            // rather than when the script is built.
            Stage<TutorialActionExecute>(_tutorial, s => s.Action = () => _tutorial.Targets.Add(Field));
        }

        [Fact]
        public void NewPlayerPlaysTheIntroOnceThroughItsStages()
        {
            GameObject scene = Game.NewStart();
            Tutorial intro = scene.GetComponentInChildren<Tutorial>();
            EngineLoop.RunFrame(0.1f);
            // The coin count is read after the first frame, so the later check of +10 counts only
            // what the intro gives.
            int coins = Player.Current.Items.ItemCount(1);
            Assert.True(Tutorials.IsPlaying(intro));
            Assert.IsType<TutorialStageDialog>(intro.currentStage);
            // The intro's opening dialog targets the field and nothing else.
            Assert.Equal(Field, intro.Targets.Single());

            // Next moves on to a wait. After 1.1 s the wait is over and the click stage shows its
            // text in the window.
            Window.NextButton.onClick.Invoke();
            Assert.IsType<TutorialActionWait>(intro.currentStage);
            EngineLoop.Run(1.1f);
            Assert.IsType<TutorialStageClickEntity>(intro.currentStage);
            Assert.Equal("Tap the field.", Window.Text.text);
            // Tapping the field's map object ends the intro: the window closes, the player has 10
            // more of item 1, and the play count is 1.
            Field.GetData<ComponentMapObjectData>().mapObject.OnTap();

            Assert.False(Tutorials.IsPlaying(intro));
            Assert.False(Window.IsOpened);
            Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
            Assert.Equal(1, Tutorials.PlayCount(intro));
            // After a save and a restart, the play count of 1 is kept and the intro does not play
            // again.
            Player.Current.Save(true, false);
            scene = Game.Restart();
            Assert.Equal(1, Tutorials.PlayCount(scene.GetComponentInChildren<Tutorial>()));
            Assert.False(scene.GetComponentInChildren<Tutorial>().IsPlaying);
        }

        [Fact]
        public void FlowStagesWaitJumpAndWeakTutorialsLetTheGameSave()
        {
            Tutorial tutorial = NewTutorial();
            // The script is any click, the end of conditions, a 1 s wait, then a jump back to the
            // wait. The tutorial therefore loops on the wait until it is stopped.
            Stage<TutorialConditionAnyclick>(tutorial);
            Stage<TutorialActionConditionsEnd>(tutorial);
            TutorialActionWait wait = Stage<TutorialActionWait>(tutorial, s => s.Seconds = 1f);
            Stage<TutorialActionGoTo>(tutorial, s => s.Target = wait);
            Tutorials tutorials = Player.Current.GetComponent<Tutorials>();
            int ended = -1;
            Action<Tutorial, int> onEnd = (t, n) => ended = n;
            // OnEnd is static, so the handler is removed again before the test ends to keep it
            // from firing in later tests.
            Tutorials.OnEnd += onEnd;

            tutorial.Begin();
            // Before the click the tutorial is weak and the game may save. The click makes it
            // strong and blocks saving.
            Assert.True(tutorial.IsWeak);
            Assert.True(tutorials.CanSave());
            GameCamera.Instance.OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.False(tutorial.IsWeak);
            Assert.False(tutorials.CanSave());
            // At 0.9 s the wait is not done. By 1.2 s it has finished and the jump has begun it
            // again, so it is current once more and not complete.
            EngineLoop.Run(0.9f);
            Assert.False(wait.IsComplete);
            EngineLoop.Run(0.3f);
            Assert.Same(wait, tutorial.currentStage);
            Assert.False(wait.IsComplete);

            // Stopping must report 0 through OnEnd and let saving resume.
            tutorial.Stop();
            Tutorials.OnEnd -= onEnd;
            Assert.Equal(0, ended);
            Assert.True(tutorials.CanSave());
        }

        [Fact]
        public void DialogShowsOverTheSpeakerOrInTheWindowAndCloses()
        {
            Tutorial tutorial = NewTutorial();
            TargetField(tutorial);
            // With a target set, the first dialog shows as a bubble over the field. The second
            // dialog, with a set position and its Next button hidden, shows in the tutorial window
            // instead.
            Stage<TutorialStageDialog>(tutorial, s => s.Text = "tutorial_intro");
            Stage<TutorialStageDialog>(tutorial, s => { s.Text = "tutorial_tap"; s.Position = UITutorialInterface.TutorialPosition.TopRight; s.HideNextButton = true; });
            TutorialActionPause pause = Stage<TutorialActionPause>(tutorial);
            Stage<TutorialStageDialogClose>(tutorial);
            Stage<TutorialActionPause>(tutorial);

            tutorial.Begin();
            BubbleDialog bubble = Field.BubbleNode.GetComponentInChildren<BubbleDialog>();
            Assert.Equal("Welcome to the farm! This is your wheat field.", bubble.Text.text);
            // Next on the bubble removes it and moves through the second dialog to the pause. The
            // window stays open there, without its Next button.
            bubble.NextButton.onClick.Invoke();
            Assert.Null(Field.BubbleNode.GetComponentInChildren<BubbleDialog>());
            Assert.Same(pause, tutorial.currentStage);
            Assert.True(Window.IsOpened);
            Assert.False(Window.NextButton.gameObject.activeSelf);
            // Completing the pause runs the dialog close stage, which must close the window.
            pause.Complete();
            Assert.False(Window.IsOpened);
        }

        [Fact]
        public void StagesWithoutTargetsOrAJobGoOnAndDoTheirPart()
        {
            Tutorial tutorial = NewTutorial();
            // Both quest conditions come before any target or job exists. The dialog is current
            // right after Begin, so neither condition holds the tutorial.
            Stage<TutorialConditionQuestDone>(tutorial);
            Stage<TutorialConditionCitizenQuestDone>(tutorial);
            var dialog = Stage<TutorialStageDialog>(tutorial, s => { s.Text = "tutorial_tap"; s.Position = UITutorialInterface.TutorialPosition.TopRight; });
            TargetField(tutorial);
            Stage<TutorialActionJobAdd>(tutorial, s => s.Job = null);
            Stage<TutorialActionPause>(tutorial);
            // Two of item 4 are added and StartJob is called before Begin, so the field has a
            // running job when the job add stage is reached.
            Player.Current.Items.AddItem(4, 2, null, StatisticTag.Reward);
            Field.StartJob();

            tutorial.Begin();
            Assert.Same(dialog, tutorial.currentStage);
            Assert.Equal("Tap the field.", Window.Text.text);
            // Next leaves the dialog. The target stage and the job add stage then run without
            // waiting.
            Window.NextButton.onClick.Invoke();
            // The job add without a job still finishes the running job.
            Assert.False(Field.GetData<ComponentJobQueueData>().GotJob());
            Assert.True(Field.GetData<ComponentJobQueueData>().GotDrop());
        }

        [Fact]
        public void ConditionsCompleteOnTheirEvents()
        {
            Tutorial tutorial = NewTutorial();
            TargetField(tutorial);
            TutorialStageClickEntity click = Stage<TutorialStageClickEntity>(tutorial);
            var items = Stage<TutorialConditionsOnItemCollected>(tutorial, s => { s.ItemData = ItemDatabase.instance[3]; s.Count = 50; });
            // The event source is chosen by writing the class name into a new TypeSerialized's
            // typeName field. Here it is Player's OnSaved event.
            var saved = Stage<TutorialConditionEvent>(tutorial, s => { GameData.Set(s.TargetType = new TypeSerialized(), "typeName", "Mimenia.SDK.Player"); s.EventName = "OnSaved"; });
            // A target without the event's component (the cottage has no job queue) is passed over.
            Stage<TutorialActionExecute>(tutorial, s => s.Action = () => tutorial.Targets.Add(Player.Current.Entities.GetEntity(EntityDatabase.instance[1])));
            var queued = Stage<TutorialConditionEvent>(tutorial, s => { GameData.Set(s.TargetType = new TypeSerialized(), "typeName", "Mimenia.SDK.Entities.ComponentJobQueueData"); s.EventName = "OnProduceEnqueue"; s.Type = TutorialConditionEvent.EventType.AnyTarget; });
            var destroyed = Stage<TutorialConditionEntityDestroyed>(tutorial);
            Stage<TutorialActionPause>(tutorial);

            tutorial.Begin();
            // Two taps are sent before the click stage is checked.
            Field.GetData<ComponentMapObjectData>().mapObject.OnTap();
            Field.GetData<ComponentMapObjectData>().mapObject.OnTap();
            Assert.True(click.IsComplete);
            Assert.Same(items, tutorial.currentStage);
            // Exactly 50 of item 3 meets the condition's count of 50.
            Player.Current.Items.AddItem(3, 50, null, StatisticTag.Reward);
            Assert.Same(saved, tutorial.currentStage);
            // Saving the player raises OnSaved and completes the event condition.
            Player.Current.Save(false, false);
            Assert.Same(queued, tutorial.currentStage);
            // Queueing a job on the field raises OnProduceEnqueue. With AnyTarget, one matching
            // target is enough, even though the cottage target lacks the component.
            Field.GetData<ComponentJobQueueData>().AddJob(ItemDatabase.instance[3]);
            Assert.Same(destroyed, tutorial.currentStage);
            // Destroying a producer that is not a target leaves the condition waiting. Only
            // destroying the targeted field completes it.
            Player.Current.Entities.GetEntities<EntityProducer>().First(e => e.EntityData.id != 11).Destroy();
            Assert.Same(destroyed, tutorial.currentStage);
            Field.Destroy();
            Assert.True(destroyed.IsComplete);
        }

        [Fact]
        public void UiClickConditionCompletesOnAPressAndReleaseOverItsTarget()
        {
            Tutorial tutorial = NewTutorial();
            GameObject text = Window.Text.gameObject;
            Stage<TutorialActionExecute>(tutorial, s => s.Action = () => tutorial.UITargets.Add(text));
            var click = Stage<TutorialConditionClickUI>(tutorial);
            Stage<TutorialActionPause>(tutorial);
            // The test calls Raycast on this raycaster directly, with a ready-made hit list that
            // names the window text as its only hit.
            GraphicRaycasterEx raycaster = GUIManager.Canvas.gameObject.AddComponent<GraphicRaycasterEx>();
            var hits = new List<RaycastResult> { new RaycastResult { gameObject = text } };

            tutorial.Begin();
            // A press on a spot without a click handler does not count.
            raycaster.Raycast(new PointerEventData(EventSystem.current) { eligibleForClick = true }, hits);
            // A press with pointerPress set over the target is only the first half of a click, so
            // the stage stays current.
            var press = new PointerEventData(EventSystem.current) { eligibleForClick = true, pointerPress = text, pointerPressRaycast = hits[0] };
            raycaster.Raycast(press, hits);
            Assert.Same(click, tutorial.currentStage);
            // The release, with eligibleForClick and pointerPress cleared over the same hit,
            // completes the condition.
            press.eligibleForClick = false;
            press.pointerPress = null;
            raycaster.Raycast(press, hits);
            Assert.True(click.IsComplete);
        }

        [Fact]
        public void EventConditionBegunAgainListensToItsNewTargetsOnly()
        {
            Tutorial tutorial = NewTutorial();
            EntityProducer bakery = Player.Current.Entities.GetEntities<EntityProducer>().First(e => e.EntityData.id != 11);
            int passed = 0;
            TargetField(tutorial);
            var tapped = Stage<TutorialConditionEvent>(tutorial, s => { GameData.Set(s.TargetType = new TypeSerialized(), "typeName", "Mimenia.SDK.Entities.ComponentMapObjectData"); s.EventName = "OnSelectSecond"; s.Type = TutorialConditionEvent.EventType.AnyTarget; });
            // Each pass bumps the counter, then swaps the targets to the bakery alone. The jump
            // then begins the event condition again with those new targets.
            Stage<TutorialActionExecute>(tutorial, s => s.Action = () => { passed++; tutorial.Targets.Clear(); tutorial.Targets.Add(bakery); });
            Stage<TutorialActionGoTo>(tutorial, s => s.Target = tapped);
            // Two taps are sent per entity because the condition listens for OnSelectSecond.
            Action<EntityBase> tapTwice = _e => { Game.Tap(_e.ViewGameObject); Game.Tap(_e.ViewGameObject); };

            tutorial.Begin();
            tapTwice(Field);
            Assert.Equal(1, passed);
            // After the swap, tapping the field twice more changes nothing: the restarted
            // condition no longer listens to its old target.
            tapTwice(Field);
            Assert.Equal(1, passed);
            tapTwice(bakery);
            Assert.Equal(2, passed);
            tutorial.Stop();
        }

        [Fact]
        public void QuestStepThatMovesAUnitWithoutWaitingMovesItAgainWhenTheQuestGoesBack()
        {
            Game.NewStart();
            Unit walker = new GameObject("Walker").AddComponent<Unit>();
            BezierPath path = new GameObject("Path").AddComponent<BezierPath>();
            // A two-point path from the origin to (2, 0, 0) for the walker to follow.
            path.Points = new[] { new GameObject("From").transform, new GameObject("To").transform };
            path.Points[1].position = new Vector3(2f, 0f, 0f);
            GameObject holder = new GameObject("Walk quest");
            QuestActions act = new GameObject("Stage").AddComponent<QuestActions>();
            act.transform.SetParent(holder.transform);
            var click = act.gameObject.AddComponent<TutorialConditionAnyclick>();
            var move = act.gameObject.AddComponent<TutorialActionMovePath>();
            move.Path = path;
            move.WaitForComplete = false;
            // The act's stages are: a click, a move that does not wait, another click, and a jump
            // back to the first click.
            act.Stages.AddRange(new TutorialStage[] { click, move, act.gameObject.AddComponent<TutorialConditionAnyclick>(), act.gameObject.AddComponent<TutorialActionGoTo>() });
            ((TutorialActionGoTo)act.Stages[3]).Target = click;
            holder.AddComponent<QuestActionsOrder>().Acts.Add(act);
            var quest = ScriptableObject.CreateInstance<QuestData>();
            quest.id = 98;
            // The holder is made into a prefab and written into the quest's holder field. The test
            // then works on the first act of the begun quest.
            GameData.Set(quest, "holder", EngineLoop.MakePrefab(holder));
            QuestActions running = Player.Current.Quests.Begin(quest).Acts[0];
            running.UITargets.Add(walker.gameObject);
            Action tap = () => GameCamera.Instance.OnPointerClick(new PointerEventData(EventSystem.current));

            // The first tap passes the first click and starts the walk. Because the move does not
            // wait, the second click stage is current while the unit moves.
            tap();
            Assert.True(walker.IsMoving);
            // The quest goes back to its first step while the unit walks; its arrival completes nothing.
            tap();
            // 3 s is enough for the walk of 2 units to end.
            EngineLoop.Run(3f);
            Assert.False(walker.IsMoving);
            // One more tap passes the first click again, and the move starts the walk anew.
            tap();
            Assert.True(walker.IsMoving);
            running.Stop();
        }

        [Fact]
        public void LevelQuestWindowTaskBuildAndStateConditionsCompleteOnTheirEvents()
        {
            Tutorial tutorial = NewTutorial();
            Player player = Player.Current;
            UISystemInfo info = GUIManager.Instance.GetWindow<UISystemInfo>();
            TargetField(tutorial);
            var level = Stage<TutorialConditionOnLevel>(tutorial, s => s.Level = player.level + 1);
            var quest = Stage<TutorialConditionQuestComplete>(tutorial, s => s.Quest = QuestDatabase.Instance[0]);
            var opened = Stage<TutorialConditionWindowOpened>(tutorial, s => s.Target = info);
            var none = Stage<TutorialConditionNoWindows>(tutorial);
            var task = Stage<TutorialConditionTaskComplete>(tutorial);
            var built = Stage<TutorialConditionEntityGot>(tutorial, s => { s.Entity = EntityDatabase.instance[1]; s.Count = 3; });
            var state = Stage<TutorialConditionEntityState>(tutorial, s => s.TargetState = EntityState.PRODUCE);
            Stage<TutorialActionPause>(tutorial);

            tutorial.Begin();
            Assert.Same(level, tutorial.currentStage);
            // Adding exactly ExpNeedToLevel experience raises the level by one and meets the level
            // condition.
            player.Items.AddItem(ItemDatabase.instance.expId, player.ExpNeedToLevel(), null, StatisticTag.Reward);
            Assert.Same(quest, tutorial.currentStage);
            // After these two calls and a frame, quest 0 must count as complete, because the
            // window condition is then current.
            player.Quests.QuestPendingBegin();
            player.Entities.GetEntity<EntityBoard>().Repair();
            EngineLoop.RunFrame(0.1f);
            Assert.Same(opened, tutorial.currentStage);
            // Closing all windows first makes opening the info window the event that counts. With
            // it open, the no-windows condition becomes current, and closing it passes that one
            // too.
            GUIManager.Instance.CloseAllWindows(true);
            info.Show("");
            Assert.Same(none, tutorial.currentStage);
            info.Close();
            Assert.Same(task, tutorial.currentStage);
            // Completing any task quest passes the task condition.
            player.Tasks.QuestComplete(new QuestInfo(), false);
            Assert.Same(built, tutorial.currentStage);
            // Creating a builder does not count, and neither does its first finished build. The
            // second finished build reaches the count of 3 for entity 1.
            EntityBuilder builder = EntityBuilder.CreateStatic(EntityDatabase.instance[1], new Vector3(4, 0, 4), true);
            Assert.Same(built, tutorial.currentStage);
            builder.BuildTimerComplete();
            Assert.Same(built, tutorial.currentStage);
            EntityBuilder.CreateStatic(EntityDatabase.instance[1], new Vector3(6, 0, 4), true).BuildTimerComplete();
            Assert.Same(state, tutorial.currentStage);
            // Setting the field's state to PRODUCE completes the state condition at once.
            Field.CurrentEntityState = EntityState.PRODUCE;
            Assert.True(state.IsComplete);
        }

        [Fact]
        public void WindowJobExpSoundEffectMoveAndPackActionsWorkOnTheGame()
        {
            Tutorial tutorial = NewTutorial();
            Player player = Player.Current;
            EntityProducer field = Field;
            UISystemInfo info = GUIManager.Instance.GetWindow<UISystemInfo>();
            TargetField(tutorial);
            // UIOpen names the window type by its class name. The pause after it holds the
            // tutorial with the window open until it is completed by hand.
            Stage<TutorialActionUIOpen>(tutorial, s => GameData.Set(s.Target = new TypeSerialized(), "typeName", "UISystemInfo"));
            TutorialActionPause pause = Stage<TutorialActionPause>(tutorial);
            Stage<TutorialActionUIClose>(tutorial);
            // With InstantFinished off, the job is only added. The JobComplete stage after it
            // finishes the job.
            Stage<TutorialActionJobAdd>(tutorial, s => { s.Job = ItemDatabase.instance[3]; s.InstantFinished = false; });
            Stage<TutorialActionJobComplete>(tutorial);
            // GiveExp without waiting for its animation must raise the level by exactly one before
            // the test checks it.
            Stage<TutorialActionGiveExp>(tutorial, s => s.WaitForAnim = false);
            Stage<TutorialActionPlaySound>(tutorial, s => s.SoundName = "tutorial");
            Stage<TutorialActionSFX>(tutorial, s => s.Sound = "sfx");
            Stage<TutorialActionSetPosition>(tutorial, s => s.Position = new Vector3(3f, 0f, 3f));
            Stage<TutorialActionPlayEffect>(tutorial);
            Stage<TutorialActionPackEntity>(tutorial);
            Stage<TutorialActionPause>(tutorial);
            int level = player.level;
            // The played list is cleared first and later filtered to the two names, so the order
            // assert sees only this script's sounds.
            AudioController.ClearPlayed();

            tutorial.Begin();
            Assert.True(info.IsOpened);
            pause.Complete();
            Assert.False(info.IsOpened);
            Assert.Equal(level + 1, player.level);
            Assert.Equal(new[] { "tutorial", "sfx" }, AudioController.Played.Where(n => n == "tutorial" || n == "sfx"));
            // The pool holds a single particle system, the one played. At (3, 0.5, 3) it sits half
            // a unit above the field's set position of (3, 0, 3).
            ParticleSystem puff = PoolManager.Pools["particles"].GetComponentsInChildren<ParticleSystem>().Single();
            Assert.Equal(new Vector3(3f, 0.5f, 3f), puff.transform.position);
            // The puff played over the moved field; the packed field comes back with the drop of its job.
            Assert.NotSame(field, Field);
            Assert.True(Field.GetData<ComponentJobQueueData>().GotDrop());
        }

        [Fact]
        public void ActionsWorkOnTheGameAndAreUndoneWhenTheTutorialStops()
        {
            Tutorial tutorial = NewTutorial();
            TargetField(tutorial);
            Stage<TutorialActionGiveItem>(tutorial, s => { s.AddMode = false; s.Items = new[] { new Item(1, 100000) }; });
            Stage<TutorialActionMainUI>(tutorial);
            Stage<TutorialActionCameraZoom>(tutorial, s => s.Zoom = GameCamera.ZoomLevel.Close);
            Stage<TutorialActionCameraMoveAt>(tutorial, s => { s.TransformCamera = false; s.CameraTransformPosition = new Vector3(5f, 0f, 5f); s.Duration = 0.5f; });
            Stage<TutorialActionClearTarget>(tutorial);
            Stage<TutorialActionPause>(tutorial);

            tutorial.Begin();
            // 0.7 s covers the 0.5 s camera move.
            EngineLoop.Run(0.7f);
            Assert.Equal(0, Player.Current.Items.ItemCount(1));
            Assert.True(GUIManager.IsUIHidden);
            // Close zoom must read as 0.1 within three decimal places.
            Assert.Equal(0.1f, GameCamera.Instance.zoom, 3);
            // The camera's ground point must lie within 0.01 of (5, 0, 5).
            Assert.True((GameCamera.PointCamera() - new Vector3(5f, 0f, 5f)).magnitude < 0.01f);
            Assert.Empty(tutorial.Targets);
            // Stopping the tutorial must bring back the UI that the MainUI stage hid.
            tutorial.Stop();
            Assert.False(GUIManager.IsUIHidden);
        }

        [Fact]
        public void JobCollectPointsAtTheFieldUntilItsDropIsClaimed()
        {
            Tutorial tutorial = NewTutorial();
            TargetField(tutorial);
            var collect = Stage<TutorialPrefabJobCollect>(tutorial);
            TutorialActionPause pause = Stage<TutorialActionPause>(tutorial);
            Player.Current.Items.AddItem(4, 2, null, StatisticTag.Reward);
            Field.StartJob();

            tutorial.Begin();
            Assert.Same(collect, tutorial.currentStage);
            // While the collect prefab runs, floating GUI owned by the tutorial exists.
            Assert.True(FloatingGUI.DoesExists(tutorial));
            // 31 s of play do not complete the stage. Only claiming the field's drop moves on to
            // the pause.
            EngineLoop.Run(31f);
            Assert.Same(collect, tutorial.currentStage);
            Field.TryCollect(null);
            Assert.Same(pause, tutorial.currentStage);
            Assert.False(FloatingGUI.DoesExists(tutorial));
            // On completion the floating GUI is gone and the prefab's inner stage list is empty.
            Assert.Empty(collect.Stages);
        }

        [Fact]
        public void CollectEntityLoopsItsHintUntilTheTargetIsCollectedAndThePointersFollowTheirTargets()
        {
            Tutorial tutorial = NewTutorial();
            EntityGarbage garbage = Player.Current.Entities.GetEntities<EntityGarbage>().First();
            Stage<TutorialActionExecute>(tutorial, s => s.Action = () => tutorial.Targets.Add(garbage));
            var collect = Stage<TutorialPrefabCollectEntity>(tutorial, s => { s.TextTap = "tutorial_tap"; s.TextSwap = "tutorial_intro"; s.DragItem = ItemDatabase.instance[30]; });
            TutorialActionPause pause = Stage<TutorialActionPause>(tutorial);
            Player.Current.Items.AddItem(30, 2, null, StatisticTag.Reward);
            RectTransform canvas = (RectTransform)GUIManager.Canvas.transform;
            // Maps a transform to a canvas point in the same way the floating elements do, to give
            // the expected position of an arrow or hand.
            Func<Transform, Vector2> at = _t => new FloatingElement.TargetElement(_t, Vector3.zero, null).GetPosition(canvas);

            tutorial.Begin();
            EngineLoop.RunFrame(0.1f);
            // Exactly one arrow exists, and the floating GUI targets the garbage's view.
            Transform arrow = GUIManager.Canvas.GetComponentsInChildren<TutorialArrow>().Single().transform;
            Assert.Same(garbage.ViewObjectTransform, FloatingGUI.GetTarget(tutorial));
            Vector3 over = arrow.localPosition;
            // Moving the garbage 2 along x must move the arrow to the right by the next frame.
            garbage.ViewObjectPosition += new Vector3(2, 0, 0);
            EngineLoop.RunFrame(0.1f);
            Assert.True(arrow.localPosition.x > over.x);

            // A tap takes a life and the hint starts again; the last life collects the target.
            garbage.GetComponent<MapObject>().OnTap();
            EngineLoop.Run(1f);
            Assert.Same(collect, tutorial.currentStage);
            // After one tap and 1 s, the prefab is still current and its inner stage is back at
            // the click.
            Assert.IsType<TutorialStageClickEntity>(collect.currentStage);
            garbage.GetComponent<MapObject>().OnTap();
            EngineLoop.Run(1f);
            Assert.Same(pause, tutorial.currentStage);
            Assert.Empty(collect.Stages);
            Assert.False(FloatingGUI.DoesExists(tutorial));

            // The hand fades in over the first target, then sweeps to the next.
            Transform cottage = Player.Current.Entities.GetEntity(EntityDatabase.instance[1]).ViewObjectTransform;
            // A plain object serves as the hand's owner, so Hide can remove exactly this hand at
            // the end.
            object owner = new object();
            FloatingGUI.HandBegin(owner, cottage);
            FloatingGUI.HandAppend(owner, Field.ViewObjectTransform);
            Transform hand = GUIManager.Canvas.GetComponentsInChildren<TutorialHand>().Single().transform;
            // After 0.5 s the hand rests over the cottage. 0.7 s later it is partway across, and
            // after another second it is over the field.
            EngineLoop.Run(0.5f);
            Assert.True(Vector3.Distance(hand.localPosition, at(cottage)) < 0.01f);
            EngineLoop.Run(0.7f);
            Vector2 between = hand.localPosition;
            EngineLoop.Run(1f);
            Assert.True(Vector3.Distance(hand.localPosition, at(Field.ViewObjectTransform)) < 0.01f);
            // A positive dot product shows the midway sample lies on the way from the cottage to
            // the field, not beyond either end.
            Assert.True(Vector2.Dot(between - at(cottage), at(Field.ViewObjectTransform) - between) > 0f);
            FloatingGUI.Hide(owner);
        }
    }
}
