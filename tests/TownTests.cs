/*
 * Drives whole-game scenarios from a fresh start. Every test calls Game.NewStart first, then
 * advances simulated time with EngineLoop.RunFrame or EngineLoop.Run and asserts on player, road,
 * camera or unit state. The scenarios cover a customer claiming and freeing a place, a road point
 * surviving a save and restart, dragging the footpath flag, a penned animal's walk and pause, and
 * switching citizens off and on through tutorial stages. The tests share no fields. Each one
 * relies only on the start that NewStart builds.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Road;
using Mimenia.SDK.Tutorial;
using Path = Mimenia.SDK.Road.Path;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class TownTests
    {
        [Fact]
        public void CustomerWalksToAFreePlaceTakesAnOrderFromThePoolAndFreesThePlace()
        {
            Game.NewStart();
            // A frame runs before the lookup, so the customer is read from the state after the
            // start's first update.
            EngineLoop.RunFrame(0.1f);
            EntityCustomer customer = Player.Current.Entities.GetEntity<EntityCustomer>();
            Unit unit = customer.GetViewComponentInChildren<Unit>();
            // After one simulated second the customer must be counted as active, and the quest
            // pool must hold 2.
            EngineLoop.Run(1f, 0.1f);
            Assert.True(CustomerSpawner.IsActive(customer));
            Assert.Equal(2, CustomerSpawner.CurrentQuestPool);

            // Frames advance until the unit stops. The cap of 200 frames (20 simulated seconds)
            // means a unit that never stops ends the loop and fails the position checks instead of
            // hanging the run.
            for (int i = 0; i < 200 && unit.IsMoving; i++) EngineLoop.RunFrame(0.1f);
            // The stop point must lie within half a unit of (-3, 3) on the ground plane.
            Assert.InRange(unit.transform.position.x, -3.5f, -2.5f);
            Assert.InRange(unit.transform.position.z, 2.5f, 3.5f);
            // The customer gets up to 5 more seconds to finish. Once it is no longer active, the
            // pool must still be 2 and a positive pool update time must be set.
            for (int i = 0; i < 50 && CustomerSpawner.IsActive(customer); i++) EngineLoop.RunFrame(0.1f);
            Assert.False(CustomerSpawner.IsActive(customer));
            Assert.Equal(2, CustomerSpawner.CurrentQuestPool);
            Assert.True(CustomerSpawner.QuestPoolUpdateTime > 0);
        }

        [Fact]
        public void RoadOverAFootpathIsStillACrossingAfterARestart()
        {
            Game.NewStart();
            // The point at (9, 0, 3) is later looked up as the key (9, 3), so Points is keyed by x
            // and z.
            TheRoad.Instance.AddPoint(new Vector3(9f, 0f, 3f));
            EngineLoop.RunFrame(0.1f);
            UIRoadEditInterface.Instance.ConfirmButton.onClick.Invoke();
            // The save must come before Restart, because the assertion reads the point from the
            // reloaded state.
            Player.Current.Save(true, false);

            Game.Restart();
            // After the reload the point must be a CrossTB crossing, not a plain road point.
            Assert.Equal(RoadPointType.CrossTB, TheRoad.Instance.Points[new Vector2(9f, 3f)].Type);
        }

        [Fact]
        public void DraggingTheFootpathFlagAddsEachCellOnce()
        {
            Game.NewStart();
            Path path = Path.Instance;
            // The flag starts on cell (9, 6), so the first drag step below lands on a cell the
            // path already holds.
            path.AddPoint(new RoadPoint(new Vector2(9f, 6f), path));
            EngineLoop.RunFrame(0.1f);
            GameCamera camera = GameCamera.Instance;
            PointerEventData data = new PointerEventData(EventSystem.current);
            camera.OnBeginDrag(data);
            // Each drag step moves the mouse to the screen point of a cell on the z = 6 row, for x
            // = 9, 10 and 11.
            foreach (float x in new[] { 9f, 10f, 11f })
            {
                Input.mousePosition = camera.Camera.WorldToScreenPoint(new Vector3(x, 0f, 6f));
                data.position = Input.mousePosition;
                camera.OnDrag(data);
            }
            camera.OnEndDrag(data);
            EngineLoop.RunFrame(0.1f);
            // Exactly three unconfirmed points, in drag order. Passing back over (9, 6) on the
            // first step must not add a second entry for it.
            Assert.Equal(new[] { new Vector2(9f, 6f), new Vector2(10f, 6f), new Vector2(11f, 6f) }, path.UnconfirmedPoints.Select(_p => _p.Point));
        }

        [Fact]
        public void CowWalksInItsPenAtItsSpeedAndStandsWhilePaused()
        {
            // The intro tutorial, which holds the taps for its own stages, is left aside.
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            // Another entity is created at the cow's spot before the cow itself.
            EntityBase.Create(EntityDatabase.instance[13], new Vector3(10f, 0f, 10f));
            EntityAnimal cow = (EntityAnimal)EntityBase.Create(EntityDatabase.instance[14], new Vector3(10f, 0f, 10f));
            YardUnit unit = cow.ViewGameObject.GetComponentInChildren<YardUnit>();
            EngineLoop.RunFrame(0.1f);
            float walked = 0f;
            // Over 20 frames of 0.1 s (2 s in total), the distance walked is summed frame by
            // frame. Each position must stay within one unit of (10, 10).
            for (int i = 0; i < 20; i++)
            {
                Vector3 from = unit.transform.position;
                EngineLoop.RunFrame(0.1f);
                walked += Vector3.Distance(from, unit.transform.position);
                Assert.InRange(unit.transform.position.x, 9f, 11f);
                Assert.InRange(unit.transform.position.z, 9f, 11f);
            }
            // The cow's "speed" of 0.5 halves the unit's Speed of 1.
            Assert.InRange(walked, 0.1f, 1.01f);

            // Tapping the cow must open the feed window.
            Game.Tap(unit.gameObject);
            Assert.True(Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UIFeedAnimalInterface>().IsOpened);
            Vector3 at = unit.transform.position;
            // For 1.5 s the cow must not move at all. After one more second it must have moved, so
            // the stand lasts longer than 1.5 s and less than 2.5 s.
            EngineLoop.Run(1.5f, 0.1f);
            Assert.Equal(at, unit.transform.position);
            EngineLoop.Run(1f, 0.1f);
            Assert.NotEqual(at, unit.transform.position);
        }

        [Fact]
        public void SwitchingCitizensOffRemovesThemFromTheMap()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            // Six seconds of play leave exactly one baker on the map.
            EngineLoop.Run(6f, 0.1f);
            EntityData baker = EntityDatabase.instance[62];
            Assert.Single(Player.Current.Entities.GetEntities(baker));
            // A second tutorial on a new child object carries one CitizenSpawnerTutHandle stage
            // set to disabled. Beginning it must remove the baker at once, with no frame run in
            // between.
            Tutorial tutorial = Example.GameScene.Child(scene, "Citizens off").AddComponent<Tutorial>();
            Example.GameScene.Stage<CitizenSpawnerTutHandle>(tutorial).IsEnabled = false;

            tutorial.Begin();
            Assert.Empty(Player.Current.Entities.GetEntities(baker));

            // Off, a load of the farm brings none; switched on again, the baker comes back.
            Players.ReturnHome(true);
            EngineLoop.Run(6f, 0.1f);
            Assert.Empty(Player.Current.Entities.GetEntities(baker));
            // This stage is added without touching IsEnabled. After it runs and 6 s pass, the
            // baker is back, again exactly once.
            Tutorial on = Example.GameScene.Child(scene, "Citizens on").AddComponent<Tutorial>();
            Example.GameScene.Stage<CitizenSpawnerTutHandle>(on);
            on.Begin();
            EngineLoop.Run(6f, 0.1f);
            Assert.Single(Player.Current.Entities.GetEntities(baker));
        }
    }
}
