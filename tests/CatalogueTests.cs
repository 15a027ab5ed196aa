/*
 * Checks the item catalogue and item values after a new game: database lookups by id, name,
 * category and tag, then item equality, JSON form, boosting, fractional items and items whose
 * count comes from a formula.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using Xunit;

namespace Game.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void ItemDatabaseFindsItemsByIdNameCategoryAndTag()
        {
            Game.NewStart();
            ItemDatabase db = ItemDatabase.instance;
            // An unknown id gives null and an unknown name gives -1.
            Assert.Null(db[99]);
            Assert.Equal(5, db.GetIDByName("Bread"));
            Assert.Equal(-1, db.GetIDByName("Stone"));
            Assert.Equal(new[] { 0, 1, 2 }, db.getByCategory(ItemCategory.Currency).Select(e => e.id));
            Assert.Equal(new[] { 3, 4, 5 }, db.GetByTag(1, 0).Select(i => i.id));
            Assert.Equal(new[] { 3, 5 }, db.GetByTag(1, 2).Select(i => i.id));
            Assert.Equal(new[] { 4 }, db.GetByTag("animal").Select(i => i.id));
            Assert.Empty(db.GetByTag(0));
        }

        [Fact]
        public void ItemsCompareByKindSerialiseAndBoost()
        {
            Game.NewStart();
            Item coins = new Item(1, 5);
            Item copy = new Item(JsonObject.FromJson(coins.Serialize().ToJson()));
            Assert.True(Item.IsIdentical(coins, copy));
            Assert.Equal("{\"n\":1,\"c\":5}", coins.Serialize().ToJson());
            // Equality compares the id alone, so counts 5 and 2 are equal; + adds into the left
            // item itself, which leaves coins at 5 + 2 = 7.
            Assert.True(coins == new Item(1, 2));
            Assert.Same(coins, coins + new Item(1, 2));
            Assert.Equal(7, (int)coins.Count);
            Assert.Equal("NULL (42)", new Item(42, 1).Name);

            Assert.Equal(12, Item.BoostValue(10, .25f));
            // Both cases drop the fraction: 10 * 1.25 = 12.5 gives 12 and 3 * 1.25 = 3.75 gives 3.
            Assert.Equal(3, Item.BoostValue(3, .25f));
            Item[] boosted = Item.BoostItems(new[] { new Item(1, 10) }, 0f, true);
            Assert.Equal(10, (int)boosted[0].Count);
            Assert.Equal(15, (int)Item.BoostItems(new List<Item> { new Item(1, 10) }, .5f, true)[0].Count);
        }

        [Fact]
        public void FractionalItemsRoundAndAreFoundInLists()
        {
            Game.NewStart();
            ItemFloat milk = new ItemFloat(ItemDatabase.instance[4], 1.5f);
            // 1.5 * 3 = 4.5 comes out as 4.
            Assert.Equal(new[] { 4 }, ItemHelper.Convert(new[] { milk }, 3f).Select(i => (int)i.Count));
            // Contains finds the milk with count 9, so equality of fractional items ignores the
            // count.
            Assert.Contains(new ItemFloat(ItemDatabase.instance[4], 9f), new List<ItemFloat> { milk });
        }

        [Fact]
        public void DynamicItemsEvaluateTheirFormula()
        {
            Game.NewStart();
            ItemDynamic item = new ItemDynamic(1, "50 + 25*(R*3+L^1.3)");
            Assert.True(item.GotArgument("L"));
            // With R = 1 and L = 0: 50 + 25 * (1 * 3 + 0) = 125.
            Assert.Equal(125, (int)item.AsItem(new Expression.Arg("R", 1), new Expression.Arg("L", 0)).Count);
            Assert.Equal(1, item.AsItem(new Expression.Arg("R", 1), new Expression.Arg("L", 0)).id);
            item.SetCount(5);
            // SetCount replaces the formula with a fixed count, so L is no longer one of its
            // arguments.
            Assert.False(item.GotArgument("L"));
            Assert.Equal(5, item.GetCount());
            // 3600 / max(1200, 1) = 3.
            Assert.Equal(3, new Expression("3600/max(L,1)").EvaluateToInt(new Expression.Arg("L", 1200)));
        }
    }
}
