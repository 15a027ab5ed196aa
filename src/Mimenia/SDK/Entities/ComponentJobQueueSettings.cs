/*
 * Per-entity settings for a production queue: the job category, an optional bonus time and item,
 * the collector sprite, the recipes it can craft, and its slot counts with a price formula. Recipe
 * lookups scan RecipeList in order and return the first match or null.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
	public class ComponentJobQueueSettings : ComponentSettingsBase
	{
		[SettingCategoryGlobal]
		public EntityJobCategory CraftType;

		public bool UseBonusTime = false;
		public int BonusTime = 0;

		public Item Bonus = new Item();

		public Sprite CustomCollector;
		
		public List< ItemCraftData > RecipeList = new List< ItemCraftData >();

		/// <summary>
		/// Falls back to the shared basket icon when no custom collector sprite is assigned.
		/// </summary>
		public Sprite CollectorImage => CustomCollector != null ? CustomCollector : Icons.basket_start.GetSprite();


		public byte queueSlotsBasic;
		public byte queueSlotsMax;
		
		[SettingCategoryGlobal]
		[ExpressionArgument( "i", 1d, "Номер открываемого слота. 1ый открываемый - 1, 2ой - 2, и т.д." )]
		public Expression SlotPrice = new Expression("i * 10");


		public ItemCraftData GetRecipe( int _itemId ) {
			return RecipeList.Find( t => t.Item.id == _itemId );
		}
		
		public ItemCraftData GetRecipe( ItemData _item ) { return GetRecipe( _item.id ); }
		
		public ItemCraftData GetRecipeByComponent( int _itemId ) {
			// Matches only a recipe's first component, and recipes without components are skipped.
			return RecipeList.Find( t => t.Components.Count > 0 && t.Components[ 0 ].id == _itemId );
		}
		
		public bool GotRecipe( int _itemId ) { return RecipeList.Find( t => t.Item.id == _itemId ) != null; }

		public bool GotRecipe( ItemData _item ) { return GotRecipe( _item.id ); }
	}
}
