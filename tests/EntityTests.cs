/*
 * Checks that entities keep what the save holds. Each test starts a new game and changes entities
 * through Player.Current.Entities. The first test saves with Player.Current.Save and reloads with
 * Game.Restart, then fetches the map and the database entries again before checking them. The
 * second checks that showing and hiding a view's foundation leaves its child count unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EntityTests
    {
        [Fact]
        public void PlacedEntitiesAreKeptWithTheirViewsAndPositions()
        {
            Game.NewStart();
            PlayerEntities map = Player.Current.Entities;
            EntityData cottage = EntityDatabase.instance[1];
            EntityBase premade = map.GetEntity(cottage);
            // Entity data 1 comes with a default entity placed at (4,0,4), with a view object.
            Assert.True(premade.IsDefault);
            Assert.Equal(new Vector3(4, 0, 4), premade.ViewObjectPosition);
            Assert.NotNull(premade.ViewGameObject);

            // A second cottage is built and the default one is moved; with two placed, Buyable
            // reports FailMaximum.
            EntityBase built = EntityBase.Create(cottage, new Vector3(10, 0, 2));
            premade.ViewObjectPosition = new Vector3(6, 0, 4);
            Assert.Equal(2, cottage.Count());
            Assert.Equal(EntityData.CanBuyResult.FailMaximum, (EntityData.CanBuyResult)cottage.Buyable());
            Player.Current.Save(true, false);

            Game.Restart();
            // The restart loads a new game, so the map and entity data are fetched again before
            // the saved positions and the built entity's ID are checked.
            map = Player.Current.Entities;
            cottage = EntityDatabase.instance[1];
            List<EntityBase> cottages = map.GetEntities(cottage).ToList();
            Assert.Equal(2, cottages.Count);
            Assert.Equal(new Vector3(6, 0, 4), cottages.Find(e => e.IsDefault).ViewObjectPosition);
            EntityBase again = cottages.Find(e => !e.IsDefault);
            Assert.Equal(new Vector3(10, 0, 2), again.ViewObjectPosition);
            Assert.Equal(built.ID, again.ID);

            var destroyed = new List<EntityBase>();
            System.Action<EntityBase, bool> onDestroy = (_e, _clearing) => destroyed.Add(_e);
            // The handler is removed in finally because OnEntityDestroy is static and would stay
            // hooked into later tests if DestroySelf threw.
            EntityBase.OnEntityDestroy += onDestroy;
            try
            {
                cottages.Find(e => e.IsDefault).DestroySelf();
            }
            finally
            {
                EntityBase.OnEntityDestroy -= onDestroy;
            }
            // One destroy event and one cottage left; after a save and restart the default stays
            // gone and only the built cottage remains.
            Assert.Single(destroyed);
            Assert.Single(map.GetEntities(cottage));
            Player.Current.Save(true, false);
            Game.Restart();
            var left = Player.Current.Entities.GetEntities(EntityDatabase.instance[1]);
            Assert.Single(left);
            Assert.False(left[0].IsDefault);
        }

        [Fact]
        public void AViewWithoutASizeShowsNoFoundationAndHidesNone()
        {
            Game.NewStart();
            EntityBase stop = Player.Current.Entities.GetEntity(EntityDatabase.instance[61]);
            EntityView view = stop.ViewGameObject.GetComponent<EntityView>();
            // The view of entity data 61 is given a zero size, so showing and then hiding its
            // foundation must leave its child count as it was.
            stop.GetSettings<ComponentMapObjectSettings>().Size = Vector3.zero;
            int parts = view.transform.childCount;
            view.ShowFoundation();
            view.HideFoundation();
            Assert.Equal(parts, view.transform.childCount);
        }
    }
}
