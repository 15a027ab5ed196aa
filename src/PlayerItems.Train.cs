/*
 * Lets foreach walk the effects an EffectStack keeps, and looks up each kept effect's item record
 * by its Id.
 */
using System.Collections;
using System.Collections.Generic;

public partial class PlayerItems
{
	public partial class EffectStack : IEnumerable<OnItemUpdateStack>
	{
		public IEnumerator<OnItemUpdateStack> GetEnumerator()
		{
			return Stack.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Non-generic callers get the same enumerator over Stack.
			return GetEnumerator();
		}
	}

	public partial class OnItemUpdateStack
	{
		public ItemData Data
		{
			get { return ItemDatabase.instance[Id]; }
		}
	}
}
