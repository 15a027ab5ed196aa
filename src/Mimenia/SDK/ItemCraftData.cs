/*
 * Serializable recipe: the produced item and its count, the craft time, the required component
 * items and a level. The copy constructor and CopyFrom create new Item instances for the product
 * and for each component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using JetBrains.Annotations;
using UnityEngine;

namespace Mimenia.SDK
{
	[ Serializable ]
	public class ItemCraftData
	{
		public int Time;
		public Item Item = new Item( 0 , 1 );

		public List< Item > Components = new List< Item >();

		public int Level = 1;
		
		
		
		public ItemCraftData() {}
		
		public ItemCraftData( Item _data ) {
			if ( _data != null ) {
				Item.Data = _data.Data;
				Item.Count = _data.Count;
				Level = _data.Data.Level;
			} else {
				Item.Data = null;
				Item.Count = 0;
			}
		}

		public ItemCraftData( ItemData _data ) {
			Item.Data = _data;
			Item.Count = 0;
			Level = _data.Level;
		}

		public ItemCraftData( [NotNull] ItemCraftData _data ) { CopyFrom( _data ); }

		public void CopyFrom( [NotNull] ItemCraftData _data ) {
			// Without this early return, a self-copy would replace Components with an empty list
			// before reading it, and every component would be lost.
			if ( _data == this ) return;

			Item = new Item( _data.Item );
			Time = _data.Time;
			Level = _data.Level;

			Components = new List< Item >( _data.Components.Count );

			foreach ( var item in _data.Components ) Components.Add( new Item( item ) );
		}
	}
}
