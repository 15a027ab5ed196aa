using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EntityData
{
	/// <summary>
	/// How the entity is sold in the shop.
	/// </summary>
	[Serializable]
	public class ShopPack
	{
		[Tooltip("Сущность, в которую ставится купленная (загон животного)")]
		public EntityData Parent;
	}

	public List<ShopPack> shopPacks = new List<ShopPack>();
}
