/*
 * Drives the clicker game through whole play sessions: each test starts a new game with
 * Game.NewStart, moves time on with EngineLoop.Run (a duration and a frame step) or
 * EngineLoop.RunFrame, and checks spawned clickers, paid items and saved state.
 * Player.Current.Save followed by Game.Restart reloads the game, so any check after it reads the
 * objects again. A test that hooks the static ClickerManager.OnClicked removes its handler
 * straight after the tap, so later tests never see it.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class ClickerTests
    {
        /// <summary>
        /// The first ClickerArea found in the scene; tests read it after NewStart so that it
        /// belongs to the current game.
        /// </summary>
        static ClickerArea Zone
        {
            get { return Object.FindObjectsOfType<ClickerArea>()[0]; }
        }

        /// <summary>
        /// Sum of the usages of the manager's first two clicker templates; the first test compares
        /// it with MaxCount after spawning, then reads it again after a restart to check that it
        /// was saved.
        /// </summary>
        static int Usages
        {
            get { return ClickerManager.Instance.temps[0].Usages + ClickerManager.Instance.temps[1].Usages; }
        }

        [Fact]
        public void ZoneSpawnsUpToMaxCountTwoToFiveSecondsApartInTheUnlockedZone_UsagesAreSaved()
        {
            Game.NewStart();
            ClickerArea zone = Zone;
            // 2.3 s in 0.1 s frames is past the first spawn but too soon for a second, so Count is
            // 1.
            EngineLoop.Run(2.3f, 0.1f);
            Assert.Equal(1, zone.Count);
            // 25 more seconds give the zone time to fill up, and Count must then stop at MaxCount.
            EngineLoop.Run(25f, 0.5f);
            Assert.Equal(zone.MaxCount, zone.Count);
            Assert.Equal(zone.MaxCount, Usages);
            ClickerObject[] spawned = zone.GetComponentsInChildren<ClickerObject>();
            Assert.Equal(zone.MaxCount, spawned.Length);
            foreach (ClickerObject clicker in spawned)
            {
                // Each clicker stands inside the border of area 0, the zone open at a new start,
                // and was taken from the clickers pool.
                Assert.True(AreaManager.instance[0].ZoneBorder.Contains(clicker.transform.position));
                Assert.True(PoolManager.Pools["clickers"].IsSpawned(clicker.transform));
            }

            // Clear removes the spawned clickers but, as the check after the restart shows, not
            // the counted usages.
            zone.Clear();
            Assert.Equal(0, zone.Count);
            Assert.Empty(zone.GetComponentsInChildren<ClickerObject>());
            Player.Current.Save(true, false);
            GameObject scene = Game.Restart();
            Assert.Equal(5, Usages);

            // A zone of one group that gets another group's single clicker while it waits goes on to MaxCount.
            ClickerArea meadow = Example.GameScene.Child(scene, "Meadow clickers").AddComponent<ClickerArea>();
            // The added zone gets ClickerManager.Instance as its owner before any group is added
            // or activated.
            Example.GameData.Set(meadow, "owner", ClickerManager.Instance);
            meadow.Groups.Add(new ClickerArea.ClickerGroup(meadow, 1, null, -1, false));
            meadow.Groups.Add(new ClickerArea.ClickerGroup(meadow, 2, null, -1, false));
            meadow.Activate(1);
            EngineLoop.Run(2.3f, 0.1f);
            // Passing true spawns the clicker at once instead of waiting for the zone's timer.
            meadow.Activate(2, true);
            EngineLoop.Run(25f, 0.5f);
            Assert.Equal(meadow.MaxCount, meadow.Count);
        }

        [Fact]
        public void ZoneSpawnsNeitherInFrozenNorInItsDisabledZone()
        {
            Game.NewStart();
            // After these calls area 1 is frozen and every group has area 0 disabled, which leaves
            // area 2 as the only place a clicker may appear.
            AreaManager.instance[1].Set(true, false);
            AreaManager.instance[2].Set(true, true);
            AreaManager.instance[1].Mode = Area.ShowMode.Frozen;
            ClickerArea zone = Zone;
            zone.Clear();
            foreach (ClickerArea.ClickerGroup group in zone.Groups) group.DisabledArea = 0;
            // Eight forced activations, then one frame; every clicker that shows up must lie
            // inside area 2.
            for (int i = 0; i < 8; i++) zone.Activate(1, true);
            EngineLoop.RunFrame(0.1f);
            foreach (ClickerObject clicker in zone.GetComponentsInChildren<ClickerObject>())
            {
                Assert.True(AreaManager.instance[2].ZoneBorder.Contains(clicker.transform.position));
            }
        }

        [Fact]
        public void TapAfterPopInPaysPlaysThePuffAndDespawns_AnAnimalWandersAndPlaysClick()
        {
            Game.NewStart();
            ClickerArea zone = Zone;
            // Stops the zone's timed spawning, so the clicker activated next is the only one in
            // the zone.
            zone.StopAllCoroutines();
            zone.Activate(1, true);
            ClickerObject clicker = zone.GetComponentInChildren<ClickerObject>();
            Item reward = clicker.Info.Reward[0];
            int before = Player.Current.Items.ItemCount(reward.id);
            // A tap straight after the spawn, before the pop-in ends, pays nothing.
            clicker.OnTap();
            Assert.Equal(before, Player.Current.Items.ItemCount(reward.id));
            // After 0.4 s the pop-in is over, and a tap pays the reward's count of its item.
            EngineLoop.Run(0.4f, 0.1f);
            clicker.OnTap();
            // Stopped again after the tap, so the particle and despawn checks below see only this
            // clicker.
            zone.StopAllCoroutines();
            Assert.Equal(before + (int)reward.Count, Player.Current.Items.ItemCount(reward.id));
            // The icon's puff (0.08 s) comes 20 ms before its despawn: frames finer than that.
            EngineLoop.Run(0.7f, 0.01f);
            // At this point the particles pool holds exactly one particle system, the puff.
            Assert.Single(PoolManager.Pools["particles"].GetComponentsInChildren<ParticleSystem>());
            EngineLoop.Run(0.5f, 0.1f);
            Assert.False(clicker.gameObject.activeSelf);

            zone.Activate(2, true);
            ClickerObjectAnimal animal = zone.GetComponentInChildren<ClickerObjectAnimal>();
            Transform unit = animal.GetComponentInChildren<Unit>().transform;
            // The animal's Unit walks on its own, so its position changes within 0.5 s.
            Vector3 start = unit.position;
            EngineLoop.Run(0.5f, 0.1f);
            Assert.NotEqual(start, unit.position);
            animal.OnTap();
            EngineLoop.RunFrame(0.1f);
            // One frame after the tap the animator is in its Click state, and 2.1 s later the
            // animal has been despawned.
            Assert.True(animal.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Click"));
            EngineLoop.Run(2.1f, 0.1f);
            Assert.False(animal.gameObject.activeSelf);
        }

        [Fact]
        public void ClickerEntityPaysWhileActiveGoesIdle_AndComesBackWhileItsGroupHasClickersLeft()
        {
            Game.NewStart();
            EntityClicker tree = Player.Current.Entities.GetEntity<EntityClicker>();
            MapObject map = tree.GetComponent<MapObject>();
            // 1.1 s after a new start the tree entity is active and its map object can be tapped.
            EngineLoop.Run(1.1f, 0.1f);
            Assert.True(tree.IsActive);
            Assert.True(map.IsClickable);

            // A handler that returns false refuses the tap: the tree stays active and no coins
            // (item 1) are paid.
            Func<ClickerManager.ClickerGroup, object, GameObject, bool> refuse = (_g, _e, _o) => false;
            ClickerManager.OnClicked += refuse;
            int coins = Player.Current.Items.ItemCount(1);
            map.OnTap();
            ClickerManager.OnClicked -= refuse;
            Assert.True(tree.IsActive);
            Assert.Equal(coins, Player.Current.Items.ItemCount(1));

            // An allowed tap pays 3 coins and sends the tree to IDLE, where it cannot be tapped.
            map.OnTap();
            Assert.Equal(coins + 3, Player.Current.Items.ItemCount(1));
            Assert.Equal(EntityState.IDLE, tree.CurrentEntityState);
            Assert.False(map.IsClickable);
            // 1.1 s later it can be tapped again and pays 3 more; 2 s after that it is inactive,
            // with 6 coins paid in all.
            EngineLoop.Run(1.1f, 0.1f);
            map.OnTap();
            EngineLoop.Run(2f, 0.1f);
            Assert.False(tree.IsActive);
            Assert.Equal(coins + 6, Player.Current.Items.ItemCount(1));
        }

        [Fact]
        public void BuyableClickerGetsItsOwnNodesAndAreas_OthersTheUnlockedZones_AndTheNearestArea()
        {
            Game.NewStart();
            BuyableClickersManager buyable = BuyableClickersManager.Instance;
            EntityClicker tree = Player.Current.Entities.GetEntity<EntityClicker>();
            // The tree's own area: a box centred at (5,0,5), 4 by 4 across; the tree's entity data
            // also has 16 nodes of its own.
            Bounds grove = new Bounds(new Vector3(5, 0, 5), new Vector3(4, 1, 4));
            Assert.Equal(16, buyable.GetClickerNodes(tree.EntityData).Count);
            Assert.Equal(grove, buyable.GetClickerArea(tree.EntityData));
            Assert.Equal(grove, buyable.GetNearestArea(tree));

            EntityBase cottage = Player.Current.Entities.GetEntity(EntityDatabase.instance[1]);
            // The cottage (entity data 1) has no nodes of its own, so it gets the borders of the
            // open zones, which at a new start is only area 0.
            Assert.Null(buyable.GetClickerNodes(cottage.EntityData));
            Assert.Equal(new[] { AreaManager.instance[0].ZoneBorder }, buyable.GetClickerAreas(cottage.EntityData));
            // After area 1 is set open and the cottage is moved to (25,0,30), area 1's border is
            // the nearest area.
            AreaManager.instance[1].Set(true, true);
            cottage.ViewObjectPosition = new Vector3(25, 0, 30);
            Assert.Equal(AreaManager.instance[1].ZoneBorder, buyable.GetNearestArea(cottage));
        }

        [Fact]
        public void WildAnimalsWalkInLockedZonesAndMoveOnWhenTheirZoneTimerBegins()
        {
            Game.NewStart();
            Area meadow = AreaManager.instance[1];
            // A new area at (0,0,20) next to area 0; it joins the manager's list only after the
            // animals have been found in area 1.
            Area glade = new GameObject("Glade").AddComponent<Area>();
            glade.transform.position = new Vector3(0, 0, 20);
            glade.Neighbours.Add(AreaManager.instance[0]);
            EntityAreaAnimal[] animals = Player.Current.Entities.GetEntities<EntityAreaAnimal>().ToArray();
            Assert.Equal(2, animals.Length);
            Assert.All(animals, a => Assert.Same(meadow, a.Area));

            AreaManager.instance.Areas.Add(glade);
            // Unlocking area 1 moves both animals to the glade; 60 s later they stand inside its
            // border, and SetY(0) drops their height so only their ground position is checked.
            Assert.True(meadow.Unlock());
            Assert.All(animals, a => Assert.Same(glade, a.Area));
            EngineLoop.Run(60f, 0.5f);
            Assert.All(animals, a => Assert.True(glade.ZoneBorder.Contains(a.ViewObjectPosition.SetY(0))));
        }
    }
}
