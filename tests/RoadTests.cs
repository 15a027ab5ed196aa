/*
 * Exercises roads, footpaths, payment, car and people spawners, the camera, the port and the train
 * on a freshly built scene. Each test starts from Game.NewStart, which wipes saved prefs and
 * global data, sets version 1.0.0, builds the scene and runs one 0.1 s frame. Time moves only
 * through EngineLoop.RunFrame and EngineLoop.Run, so any timer, spawn or movement asserted on
 * depends on the frames run just before it. Saving is checked by Player.Current.Save followed by
 * Game.Restart, which rebuilds the scene without clearing what was saved. Singletons like
 * TheRoad.Instance and Path.Instance are static state, so a test that replaces one puts it back in
 * a finally block.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Road;
using Mimenia.SDK.Tools;
using Mimenia.SDK.Tutorial;
using UnityEngine.UI;
using Path = Mimenia.SDK.Road.Path;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RoadTests
    {
        /// <summary>
        /// Reads the count of item 1 anew on each access, so a value captured before an action can
        /// be compared with one read after it.
        /// </summary>
        private static int Coins
        {
            get { return Player.Current.Items.ItemCount(1); }
        }

        /// <summary>
        /// Builds the Vector2 key from the two coordinates, so a test can name a cell as (12, 0) in
        /// the road's Points map.
        /// </summary>
        private static RoadPoint Cell(RoadBase _road, float _x, float _y)
        {
            return _road.Points[new Vector2(_x, _y)];
        }

        [Fact]
        public void RoadCellsAddedInEditModeArePaidOnConfirmRevertedOnCancelAndKeptAfterRestart()
        {
            Game.NewStart();
            TheRoad road = TheRoad.Instance;
            UIRoadEditInterface edit = UIRoadEditInterface.Instance;
            // Captured before any edit; every later balance check is relative to this starting
            // amount.
            int coins = Coins;

            // One added point at x = 15 opens edit mode; the frame lets the edit window and cell
            // types update before they are read.
            road.AddPoint(new Vector3(15f, 0f, 0f));
            EngineLoop.RunFrame(0.1f);
            Assert.True(road.EditMode);
            Assert.Single(road.UnconfirmedPoints);
            Assert.Equal("10", edit.PaymentText.text);
            Assert.Equal(RoadPointType.LineLR, Cell(road, 12, 0).Type);
            Assert.Equal(RoadPointType.Left, Cell(road, 15, 0).Type);
            // Confirming takes the displayed price of 10 from item 1 and leaves 10 confirmed
            // cells.
            edit.ConfirmButton.onClick.Invoke();
            Assert.False(road.EditMode);
            Assert.Equal(coins - 10, Coins);
            Assert.Equal(10, road.Points.Count);

            // A branch from (0, 0) up to (0, 6) adds two pending points and ORs the Top flag into
            // the junction cell's type.
            road.AddPoint(new Vector3(0f, 0f, 6f));
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(2, road.UnconfirmedPoints.Count);
            Assert.Equal(RoadPointType.LineLR | RoadPointType.Top, Cell(road, 0, 0).Type);
            Assert.Equal(1u, Cell(road, 0, 6).GetPointNodes()[4].Tag);
            // Cancel removes only the pending branch: the count returns to 10, the junction is
            // plain LineLR again and no coins move, since nothing was paid.
            edit.CancelButton.onClick.Invoke();
            Assert.Equal(10, road.Points.Count);
            Assert.Equal(RoadPointType.LineLR, Cell(road, 0, 0).Type);
            Assert.Equal(coins - 10, Coins);

            Assert.Single(road.EndPoints.FindAll(_p => _p.Point == new Vector2(15f, 0f)));
            // A point off the road at (11, 0, 2) snaps to the road cell at (12, 0, 0).
            Assert.Equal(new Vector3(12f, 0f, 0f), TheRoad.GetNearestRoadPoint(new Vector3(11f, 0f, 2f)));
            // Saving before the restart is what lets the 10 cells and the node tag survive the
            // rebuilt scene.
            Player.Current.Save(true, false);
            Game.Restart();
            Assert.Equal(10, TheRoad.Instance.Points.Count);
            Assert.Equal(1u, Cell(TheRoad.Instance, 15, 0).GetPointNodes()[4].Tag);
            // Delete works on CurrentPoint, so it is set before the coroutine starts; the frame
            // lets the coroutine run and the whole line goes.
            TheRoad.Instance.CurrentPoint = Cell(TheRoad.Instance, 15, 0);
            TheRoad.Instance.StartCoroutine(TheRoad.Instance.Delete());
            EngineLoop.RunFrame(0.1f);
            Assert.Empty(TheRoad.Instance.Points);
            TheRoad.Instance.DeleteAll();
            // After the line is gone, DeleteAll is expected to leave 9 cells.
            Assert.Equal(9, TheRoad.Instance.Points.Count);

            // A town without footpaths: a cancelled edit, a deleted line and DeleteAll go through all the same.
            Path path = Path.Instance;
            // The same steps are repeated with no footpath singleton; finally restores it so later
            // tests find it set.
            Path.Instance = null;
            try
            {
                road = TheRoad.Instance;
                road.AddPoint(new Vector3(15f, 0f, 0f));
                EngineLoop.RunFrame(0.1f);
                UIRoadEditInterface.Instance.CancelButton.onClick.Invoke();
                Assert.Equal(9, road.Points.Count);
                // GetLine finds the line through the cell at (12, 0); deleting it empties the
                // road.
                road.Delete(road.GetLine(Cell(road, 12, 0)));
                Assert.Empty(road.Points);
                road.DeleteAll();
                Assert.Equal(9, road.Points.Count);
            }
            finally
            {
                Path.Instance = path;
            }
        }

        [Fact]
        public void TheShopsRoadAndFootpathButtonsStartAnEditWhereTheCameraLooksAndTheEditWindowConfirmsIt()
        {
            GameObject scene = Game.NewStart();
            ShopWindow shop = GUIManager.Instance.GetWindow<ShopWindow>();
            int coins = Coins;
            // Aims the camera instantly, opens the shop through the scene's shop button, includes
            // inactive objects in the search, presses the named shop entry, runs a frame, checks
            // that the shop has closed and the edit window is open, then confirms.
            void Press(string _control, Vector3 _look)
            {
                GameCamera.Instance.ShowInstant(_look);
                scene.GetComponentInChildren<ShopButton>(true).Button.onClick.Invoke();
                shop.transform.Find(_control).GetComponent<Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.False(shop.IsOpened);
                Assert.True(UIRoadEditInterface.Instance.IsOpened);
                UIRoadEditInterface.Instance.ConfirmButton.onClick.Invoke();
            }

            // The road is built where the camera looks, so a look at (15, 0, 0) gives the same end
            // cell and price as the direct AddPoint of the first test.
            Press("Road", new Vector3(15f, 0f, 0f));
            Assert.False(TheRoad.Instance.EditMode);
            Assert.Equal(RoadPointType.Left, Cell(TheRoad.Instance, 15, 0).Type);
            Assert.Equal(coins - 10, Coins);

            // A footpath started at (9, 0, 6) ends with 5 confirmed path cells and nothing
            // pending.
            Press("Footpath", new Vector3(9f, 0f, 6f));
            Assert.False(Path.Instance.EditMode);
            Assert.Empty(Path.Instance.UnconfirmedPoints);
            Assert.Equal(5, Path.Instance.Points.Count);
        }

        [Fact]
        public void RoadOverAFootpathTakesItsCellsAndMakesACrossingCancelPutsThemBack()
        {
            Game.NewStart();
            TheRoad road = TheRoad.Instance;
            Path path = Path.Instance;

            // A road through (9, 3) crosses the footpath: the path loses cells (9, 3) and (9, 2),
            // its cell (9, 4) becomes a crossing, and the road cell becomes CrossTB.
            road.AddPoint(new Vector3(9f, 0f, 3f));
            EngineLoop.RunFrame(0.1f);
            Assert.False(path.HavePoint(new Vector2(9f, 3f)));
            Assert.False(path.HavePoint(new Vector2(9f, 2f)));
            Assert.True(Cell(path, 9, 4).IsCross);
            Assert.Equal(RoadPointType.CrossTB, Cell(road, 9, 3).Type);

            // Cancel hands the cells back: 4 path cells, tag 3 on node 0 of (9, 3).
            UIRoadEditInterface.Instance.CancelButton.onClick.Invoke();
            Assert.Equal(4, path.Points.Count);
            Assert.Equal(3u, Cell(path, 9, 3).GetPointNodes()[0].Tag);
            // Passes only when the road is back to 9 cells.
            Assert.Equal(0u, road.Points.Count == 9 ? 0u : 1u);
        }

        [Fact]
        public void ShortOfCoinsTheRestIsPaidInGemsAfterTheQuestion()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            // Leaves exactly 5 of item 1 and adds 10 of item 2, whose total is captured next.
            items.RemoveItem(1, Coins, null, Mimenia.SDK.Plugins.StatisticTag.NONE);
            items.AddItem(1, 5, null, Mimenia.SDK.Plugins.StatisticTag.NONE);
            items.AddItem(2, 10, null, Mimenia.SDK.Plugins.StatisticTag.NONE);
            int gems = items.ItemCount(2);
            bool paid = false;

            // TakeMoney returns false when it cannot pay at once and opens the confirm window; the
            // success callback runs only after that window is confirmed.
            Assert.False(RoadBuilder.TakeMoney(2, () => paid = true, () => { }));
            Assert.True(UIConfirmAction.Instance.IsOpened);
            UIConfirmAction.Instance.ConfirmButton.onClick.Invoke();
            Assert.True(paid);
            // After confirming, item 1 is used up to 0 and one of item 2 covers the remainder.
            Assert.Equal(0, Coins);
            Assert.Equal(gems - 1, items.ItemCount(2));
        }

        [Fact]
        public void LockedCellJoinsOnlyFromItsOwnSides()
        {
            Game.NewStart();
            Path path = Path.Instance;
            // Three cells: (0, 10) locked with type Top, and neighbours at x + 1 and y + 1.
            path.Init(new[] { new RoadPoint(new Vector2(0f, 10f), path) { Type = RoadPointType.Top, Locked = true }, new RoadPoint(new Vector2(1f, 10f), path), new RoadPoint(new Vector2(0f, 11f), path) });
            // After the rebuild, the locked cell keeps Top, the y + 1 neighbour joins it as Bottom
            // and the x + 1 neighbour stays unconnected (None).
            path.ReBuild(true);
            Assert.Equal(RoadPointType.Top, Cell(path, 0, 10).Type);
            Assert.Equal(RoadPointType.None, Cell(path, 1, 10).Type);
            Assert.Equal(RoadPointType.Bottom, Cell(path, 0, 11).Type);
        }

        [Fact]
        public void CarsDriveFromTheRoadToTheTargetAndLeaveByOutPointUpToTheLevelCap()
        {
            Game.NewStart();
            CarSpawner spawner = CarSpawner.Instance;
            // 1.5 s of frames lets the spawner fill up to its current count.
            EngineLoop.Run(1.5f, 0.1f);
            Assert.Equal(spawner.CurrentCount, spawner.Existing.Count);
            Unit first = spawner.Existing[0];
            Assert.True(first.IsMoving);
            bool stopped = false;
            first.OnStop += _unit => stopped = true;
            // Largest distance from z = 0 seen while driving; it shows the car left the road line
            // on its way to the target.
            float lane = 0f;
            // At most 150 frames of 0.1 s, 15 s, are given for the car to stop.
            for (int i = 0; i < 150 && !stopped; i++)
            {
                EngineLoop.RunFrame(0.1f);
                lane = Mathf.Max(lane, Mathf.Abs(first.transform.position.z));
            }
            Assert.True(stopped);
            Assert.True(lane > 0.1f);
            // A stopped car leaves the Existing list and its object is deactivated.
            Assert.False(spawner.Existing.Contains(first));
            Assert.False(first.gameObject.activeSelf);
            Assert.True(spawner.CommonCount <= spawner.CurrentCount);

            // The spawners of a scene gone hear no more loads: a restart starts nothing on them.
            int dead = 0;
            GameObject scene;
            // Counts log messages about coroutines that could not start while the scene is
            // rebuilt; the handler is removed in finally so it catches only the restart.
            Application.LogCallback log = (_text, _stack, _type) => { if (_text.StartsWith("Coroutine couldn't be started")) dead++; };
            Application.logMessageReceived += log;
            try { scene = Game.Restart(); }
            finally { Application.logMessageReceived -= log; }
            Assert.Equal(0, dead);

            // Turned off, the spawner sends no car after a load of the farm.
            Tutorial off = Example.GameScene.Child(scene, "Cars off").AddComponent<Tutorial>();
            Example.GameScene.Stage<CarSpawnerTutHandle>(off).IsEnabled = false;
            off.Begin();
            Players.ReturnHome(true);
            // 3 s of frames after ReturnHome leave no spawned cars.
            EngineLoop.Run(3f, 0.1f);
            Assert.Empty(CarSpawner.Instance.Existing);
        }

        [Fact]
        public void CustomerGetsItsPathAndTheOrderPoolKeepsTwoAskersAndIsSaved()
        {
            Game.NewStart();
            EngineLoop.RunFrame(0.1f);
            EntityCustomer customer = Player.Current.Entities.GetEntity<EntityCustomer>();
            Assert.NotNull(customer.WalkPath);
            Assert.True(customer.GetViewComponentInChildren<Unit>().IsMoving);
            // The pool holds 3 positions, and all 3 are free at the start.
            Assert.Equal(3, CustomerSpawner.QuestPoolSize);
            Assert.Equal(3, CustomerSpawner.CurrentQuestPool);

            EntityBase[] askers = Player.Current.Entities.GetEntities().ToArray();
            // After two positions are taken, the pool counter reads 1 and a third asker is
            // refused.
            CustomerSpawner.TakePosition(askers[0]);
            CustomerSpawner.TakePosition(askers[1]);
            Assert.False(CustomerSpawner.CanTakePosition(askers[2]));
            Assert.Equal(1, CustomerSpawner.CurrentQuestPool);
            // Freeing with true returns the position and leaves no update time (-1); the second
            // free, without it, sets a positive update time.
            CustomerSpawner.FreePosition(askers[0], true);
            Assert.Equal(2, CustomerSpawner.CurrentQuestPool);
            Assert.Equal(-1, CustomerSpawner.QuestPoolUpdateTime);
            CustomerSpawner.FreePosition(askers[1]);
            Assert.True(CustomerSpawner.QuestPoolUpdateTime > 0);

            Player.Current.Save(true, false);
            Game.Restart();
            // The pool count of 2 is restored from the save.
            Assert.Equal(2, CustomerSpawner.CurrentQuestPool);
            Assert.Single(Player.Current.Entities.GetEntities(EntityDatabase.instance[60]));
        }

        [Fact]
        public void CitizenSpawnerPutsEachUnlockedKindAtItsHomePointAfterASecondAndOnlyOnce()
        {
            Game.NewStart();
            // With NewStart's frame, about 0.9 s has passed, and no entity of entry 62 exists yet.
            EngineLoop.Run(0.8f, 0.1f);
            Assert.Empty(Player.Current.Entities.GetEntities(EntityDatabase.instance[62]));
            EngineLoop.Run(5f, 0.1f);
            // After 5 more seconds, exactly one is present at its home point (-10, 0, -6), and
            // none of entry 63.
            Assert.Equal(new Vector3(-10f, 0f, -6f), Assert.Single(Player.Current.Entities.GetEntities(EntityDatabase.instance[62])).ViewObjectPosition);
            Assert.Empty(Player.Current.Entities.GetEntities(EntityDatabase.instance[63]));

            Player.Current.Save(true, false);
            Game.Restart();
            // A restart with 6 s of frames still leaves a single one, so a saved citizen is not
            // spawned twice.
            EngineLoop.Run(6f, 0.1f);
            Assert.Single(Player.Current.Entities.GetEntities(EntityDatabase.instance[62]));
        }

        [Fact]
        public void CameraFollowsATargetAndTheOrientationPartsFollowATurnOfTheScreen()
        {
            Game.NewStart();
            GameCamera camera = GameCamera.Instance;
            GameObject target = new GameObject("Target");
            target.transform.position = new Vector3(5f, 0f, 7f);
            camera.Follow(target.transform);
            EngineLoop.RunFrame(0.1f);
            // One frame after Follow, the camera's point equals the target's position.
            Assert.Equal(new Vector3(5f, 0f, 7f), GameCamera.PointCamera());
            camera.StopFollow();

            // The road edit window open, as the portrait parts of the scene act on it.
            TheRoad.Instance.AddPoint(new Vector3(15f, 0f, 0f));
            EngineLoop.RunFrame(0.1f);
            UIRoadEditInterface edit = UIRoadEditInterface.Instance;
            try
            {
                // A portrait screen size is set and the resize message sent, so the camera and the
                // open edit window can relayout; finally restores 1280x720.
                Screen.width = 720;
                Screen.height = 1280;
                GUIManager.Instance.SendMessage("OnRectTransformDimensionsChange");
                EngineLoop.RunFrame(0.1f);
                // Orthographic size is compared to 3 decimal places.
                Assert.Equal(13f, camera.Camera.orthographicSize, 3);
                Assert.Equal(Quaternion.Euler(0f, 0f, 90f), edit.ConfirmButton.transform.parent.localRotation);
                Assert.Equal(new Vector2(0f, -560f), edit.PaymentText.rectTransform.anchoredPosition);
            }
            finally
            {
                Screen.width = 1280;
                Screen.height = 720;
            }
        }

        [Fact]
        public void ShipComesBackWhenDueAndTheLevelAllowsBoxesMirrorRequestsAndTheTrainCarriesTheRewards()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            // 10 each of items 3 and 4 let the port and station requests be filled.
            items.AddItem(3, 10, null, Mimenia.SDK.Plugins.StatisticTag.NONE);
            items.AddItem(4, 10, null, Mimenia.SDK.Plugins.StatisticTag.NONE);
            EntityPort port = Player.Current.Entities.GetEntity<EntityPort>();
            DeskShipController desk = port.ViewGameObject.GetComponent<DeskShipController>();
            PortBox[] boxes = port.ViewGameObject.GetComponentsInChildren<PortBox>(true);
            Assert.Same(boxes[1], desk.GetBox(port.Requests[1]));
            Assert.False(boxes[2].gameObject.activeSelf);
            // Filling request 0 alone sets no arrival time (-1); filling request 1 as well starts
            // the timer and hides box 0.
            boxes[0].OnTap();
            Assert.True(port.Requests[0].BaseQuest.IsComplete);
            Assert.Equal(-1, port.NextArriveTime);
            boxes[1].OnTap();
            Assert.True(port.NextArriveTime > 0);
            Assert.False(boxes[0].gameObject.activeSelf);
            // While the port level is 99, 12 s pass without the ship becoming available.
            port.Level = 99;
            EngineLoop.Run(12f, 0.1f);
            Assert.False(port.Ship.Available);
            port.Level = 1;
            int coins = Coins;
            // At level 1, 6 s bring the ship back with 40 of item 1, reset request 0 and show box
            // 0 again.
            EngineLoop.Run(6f, 0.1f);
            Assert.True(port.Ship.Available);
            Assert.Equal(coins + 40, Coins);
            Assert.False(port.Requests[0].BaseQuest.IsComplete);
            Assert.True(boxes[0].gameObject.activeSelf);
            // Above the player's level the port shows no boxes, with the ship at home too.
            port.Level = 99;
            // The view is rebuilt so the boxes are set up again for level 99.
            port.ViewObjectDestroy();
            port.ViewObjectCreate();
            Assert.DoesNotContain(port.ViewGameObject.GetComponentsInChildren<PortBox>(true), _box => _box.gameObject.activeSelf);

            EntityExportParts station = Player.Current.Entities.GetEntity<EntityExportParts>();
            Train train = station.ViewGameObject.GetComponentInChildren<Train>();
            EngineLoop.Run(1f, 0.1f);
            // One active carriage per station request.
            Assert.Equal(station.Requests.Length, System.Array.FindAll(train.Carriages, _c => _c.gameObject.activeSelf).Length);
            foreach (Carriage carriage in train.Carriages) carriage.OnTap();
            Assert.True(station.NextArriveTime > 0);
            coins = Coins;
            // 17 s complete the trip: the train is available again, item 1 is up by 50 and 2
            // carriages are shown.
            EngineLoop.Run(17f, 0.1f);
            Assert.True(train.Available);
            Assert.Equal(coins + 50, Coins);
            Assert.Equal(2, System.Array.FindAll(train.Carriages, _c => _c.gameObject.activeSelf).Length);

            // An engine without its animator makes the trip as well.
            Example.GameData.Set(train, "anim", null);
            foreach (Carriage carriage in train.Carriages) carriage.OnTap();
            EngineLoop.Run(17f, 0.1f);
            Assert.Equal(coins + 100, Coins);
        }

        [Fact]
        public void FreeAreaMovesTheEntitiesInsideToStorageAndDeletesTheRoadsAndFootpathsThere()
        {
            Game.NewStart();
            Player.Current.Save(true, false);
            // A save of an older version loaded once, at a real start of a newer one.
            Application.version = "2.1.0";
            try
            {
                Game.Restart();
            }
            finally
            {
                Application.version = "1.0.0";
            }
            PlayerEntities entities = Player.Current.Entities;
            // After this load, entry 10 is gone from the world but kept in the serialized "st"
            // array, garbage is removed, entry 40 stays, and the road and the footpath have one
            // cell each.
            Assert.Empty(entities.GetEntities(EntityDatabase.instance[10]));
            Assert.Empty(entities.GetEntities(EntityCategory.Garbage));
            Assert.Single(entities.GetEntities(EntityDatabase.instance[40]));
            Assert.Contains((JsonArray)entities.Serialize()["st"], _e => ((JsonObject)_e).Get("eId", -1) == 10);
            Assert.Single(TheRoad.Instance.Points);
            Assert.Single(Path.Instance.Points);
        }
    }
}
