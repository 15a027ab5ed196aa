/*
 * Checks producers from a new start: a field's timed growth, collection and refill, a house's
 * endless job across a save and restart, a bakery's recipe costs and queue limit, and the dropping
 * of products from entities removed when the game is loaded again. Producer fetches entities by
 * data id, and Plays runs one frame before reading the animator, so each state check also moves
 * time forward. Time moves only through EngineLoop.Run, so the grow and job timings in the
 * assertions are in simulated seconds.
 */
using Example;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProductionTests
    {
        static EntityProducer Producer(int _id)
        {
            // The cast throws InvalidCastException if the entity with that data id is not an
            // EntityProducer.
            return (EntityProducer)Player.Current.Entities.GetEntity(EntityDatabase.instance[_id]);
        }

        static bool Plays(Animator _anim, string _state)
        {
            // A frame is run first so the animator has entered the state the last step asked for.
            EngineLoop.RunFrame(0.1f);
            return _anim.GetCurrentAnimatorStateInfo(0).IsName(_state);
        }

        [Fact]
        public void AFieldGrowsOnTheClockAndItsHarvestIsCollected()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            EntityProducer field = Producer(11);
            Animator crop = field.GetViewComponent<EntityFarmView>().Anim;
            Assert.True(Plays(crop, "idle"));

            // Starting the field takes one wheat, 5 to 4.
            Assert.True(field.StartJob());
            Assert.Equal(4, items.ItemCount(3));
            Assert.True(Plays(crop, "grow_1"));
            // The crop moves to grow_2 after 11 seconds and to grow_3 after 10 more; it is ready
            // only after a further 10.
            EngineLoop.Run(11f);
            Assert.True(Plays(crop, "grow_2"));
            EngineLoop.Run(10f);
            Assert.True(Plays(crop, "grow_3"));
            Assert.False(field.IsReady());
            EngineLoop.Run(10f);
            Assert.True(Plays(crop, "ready"));
            Assert.True(field.IsReady());
            Assert.False(field.IsWorking());

            // The waiting harvest fills the field's drop: nothing more starts until it is collected.
            Assert.False(field.StartJob());
            Assert.Equal(4, items.ItemCount(3));

            // Collecting gives 2 wheat, 4 to 6, plays the harvest animation and frees the field
            // for a new job.
            Assert.True(field.TryCollect(null));
            Assert.Equal(6, items.ItemCount(3));
            Assert.True(Plays(crop, "harvest"));
            Assert.True(field.StartJob());

            // With fields tagged for wheat, an idle one is the next free field for wheat, though it has no job to compare.
            EntityData data = field.EntityData;
            // The tag mask is set on the shared EntityData and set back to 0 in finally, so the
            // change does not stay behind when this test ends.
            data.TagMask = ItemDatabase.instance[3].TagMask;
            try
            {
                EntityBase idle = EntityBase.Create(data, new Vector3(-6, 0, -4));
                // The newly created idle field is returned as the next free field for wheat.
                Assert.Same(idle, field.GetNextByCategory(false, 3));
            }
            finally
            {
                data.TagMask = 0;
            }
        }

        [Fact]
        public void AHouseRestartsItsEndlessJobAndKeepsItsTimerOverARestart()
        {
            Game.NewStart();
            // One frame lets the house start its job.
            EngineLoop.RunFrame(0.1f);
            EntityHouse house = Player.Current.Entities.GetEntity<EntityHouse>();
            Assert.True(house.IsWorking());
            EngineLoop.Run(61f);
            Assert.True(house.IsReady());
            int coins = Player.Current.Items.ItemCount(1);

            Assert.True(house.TryCollect(null));
            // Collecting pays 10 coins and the house starts its next job by itself.
            Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
            Assert.True(house.IsWorking());
            EngineLoop.Run(30f);
            Player.Current.Save(true, false);

            Game.Restart();
            house = Player.Current.Entities.GetEntity<EntityHouse>();
            // The job had run 30 seconds before the save; after the restart its timer is between
            // 28 and 31, and 32 seconds more make it ready.
            Assert.InRange(house.jobs.GetCurrentJob().Timer, 28, 31);
            EngineLoop.Run(32f);
            Assert.True(house.IsReady());
        }

        [Fact]
        public void ARecipeNeedsItsIngredientsAndAFreeQueueSlot()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            EntityProducer bakery = Producer(12);
            ItemCraftData bread = bakery.jobs.Settings.RecipeList[0];
            // The recipe is refused with the 5 wheat held, and the bakery stays idle.
            Assert.False(bakery.StartJob(bread));
            Assert.Equal(5, items.ItemCount(3));
            Assert.False(bakery.IsWorking());

            items.AddItem(3, 5, null, StatisticTag.NONE);
            items.AddItem(4, 4, null, StatisticTag.NONE);
            // With 10 wheat and 4 of item 4, three breads start; the fourth is refused and AddJob
            // returns null, so the queue takes three jobs.
            for (int i = 0; i < 3; i++) Assert.True(bakery.StartJob(bread));
            Assert.False(bakery.StartJob(bread));
            Assert.Null(bakery.jobs.AddJob(bread));
            // Each bread took 2 wheat and 1 of item 4: 10 − 6 = 4 and 4 − 3 = 1.
            Assert.Equal(4, items.ItemCount(3));
            Assert.Equal(1, items.ItemCount(4));

            // One job runs at a time.
            EngineLoop.Run(61f);
            // After 61 seconds only the first job has finished: one product dropped and two jobs
            // left.
            Assert.Single(bakery.jobs.GetDrop());
            Assert.Equal(2, bakery.jobs.GetJobs().Count);
        }

        [Fact]
        public void RemovedEntitiesFinishTheirJobsAndDropTheirProducts()
        {
            Game.NewStart();
            Assert.True(Producer(11).StartJob());
            Player.Current.Save(true, false);

            // With the version changed before the restart, the load removes all Farm-category
            // entities, while producer 10 stays.
            Application.version = "2.0.0";
            Game.Restart();
            Assert.Empty(Player.Current.Entities.GetEntities(EntityCategory.Farm));
            Assert.NotNull(Producer(10));

            // The removed field's running job ends in one dropped wheat object; tapping it brings
            // wheat from 4 to 6.
            ItemObject dropped = Assert.Single(Object.FindObjectsOfType<ItemObject>());
            Assert.Equal(3, dropped.Item.id);
            dropped.OnTap();
            Assert.Equal(6, Player.Current.Items.ItemCount(3));
        }
    }
}
