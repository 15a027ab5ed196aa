/*
 * Editor-serialized storage category with a name, icon and list of filters.
 */
using System;
using UnityEngine;

[Serializable]
public class StorageCategories
{
	public string Name;

	public Sprite Icon;
	
	public Filter[] Filters = new Filter[1];

	[Serializable]
	public class Filter
	{
		public int EntityFilter;
		public int ItemFilter;
		public int ItemTagExclude;
		/// <summary>
		/// Defaults to all bits except the sign bit set.
		/// </summary>
		public int ItemTagInclude = int.MaxValue;
		public bool IncludeUntagged;
	}
}
