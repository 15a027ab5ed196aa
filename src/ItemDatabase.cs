/*
 * Holds the game's item entries and answers lookups over them: by id through the indexer, by
 * category, by name, by tag bitmask, and by minimum level for crafting lists. Currencies and
 * experience are kept as direct item references, and their id properties report -1 when unset. Tag
 * queries mask their input with eraser and cache each result list per inclusive/exclusive pair.
 * The string overload turns a tag name into a one-bit mask through the shared instance.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;

[ExecuteInEditMode]
public class ItemDatabase : Database
{
	[Serializable]
	public class CategorySettings : ISerializationCallbackReceiver
	{
		public ItemCategory category;

		public bool craftProduct;

		public bool craftComponent;

		public List<ScriptableObject> Components = new List<ScriptableObject>();
		
		public DisplayType DropEffect;

		public string[] DefaultDescriptions;
		public Sprite[] DefaultDescriptionIcons;
		public CategorySettings ( )
		{
			SetDefaultDescriptions ( );
		}
		public void SetDefaultDescriptions ( )
		{
			// Copies every default text in order and gives one icon slot per text, with all icons
			// starting null.
			DefaultDescriptions = new string[ItemDescription.Defaults.Length];
			for (int i = DefaultDescriptions.Length - 1; i >= 0; i--)
			{
				DefaultDescriptions[i] = ItemDescription.Defaults[i];
			}

			DefaultDescriptionIcons = new Sprite[DefaultDescriptions.Length];
		}

		public void OnBeforeSerialize ( )
		{
		}

		public void OnAfterDeserialize ( )
		{
			// Resize keeps the existing elements up to the new length. With 5 defaults and 3
			// stored texts, the array grows to 5 with two null slots, and a longer array is cut
			// back.
			if (DefaultDescriptions.Length != ItemDescription.Defaults.Length)
			{
				Debug.LogWarning ( "Desciptions for " + category + " are off. Fixing.." );
				Array.Resize<string> ( ref DefaultDescriptions, ItemDescription.Defaults.Length );
			}
			if (DefaultDescriptionIcons.Length != ItemDescription.Defaults.Length)
			{
				Debug.LogWarning ( "Desciption icons for " + category + " are off. Fixing.." );
				Array.Resize<Sprite> ( ref DefaultDescriptionIcons, ItemDescription.Defaults.Length );
			}
		}
	}

	/// <summary>
	/// Cache key for GetByTag; the default struct equality compares both masks.
	/// </summary>
	private struct TagPair
	{
		public int InclusiveTag;
		public int ExclusiveTag;
		public TagPair ( int _tag )
		{
			InclusiveTag = _tag;
			ExclusiveTag = 0;
		}
		public TagPair ( int _inclusiveTag, int _exclusiveTag )
		{
			InclusiveTag = _inclusiveTag;
			ExclusiveTag = _exclusiveTag;
		}
	}

	/// <summary>
	/// One list is reused by CanMake for every caller and cleared at the start of each call, so
	/// keeping a result means copying it.
	/// </summary>
	private static List<ItemData> _cm = new List <ItemData>();

	public ItemData basicCurrency;

	public ItemData bankCurrency;

	public ItemData exp;
	
	public ItemData secondaryCurrency;

	public int maxComponents;
	[SerializeField]
	private int eraser;

	public string[] Tags = new string[1];

	public List<CategorySettings> categorySettings = new List <CategorySettings>();

	/// <summary>
	/// The setter looks the item up by id through the indexer.
	/// </summary>
	public int basicCurrencyId
	{
		get
		{
			return basicCurrency != null ? basicCurrency.id : -1;
		}

		private set
		{
			basicCurrency = this[value];
		}
	}

	public int bankCurrencyId
	{
		get
		{
			return bankCurrency != null ? bankCurrency.id : -1;
		}

		private set
		{
			bankCurrency = this[value];
		}
	}
	
	public int expId
	{
		get
		{
			return exp != null ? exp.id : -1;
		}

		private set
		{
			exp = this[value];
		}
	}
	
	/// <summary>
	/// With a bank currency BasicPrice of 100, SoftToHard is 0.01 and HardToSoft is 100; both read
	/// bankCurrency directly.
	/// </summary>
	public float SoftToHard { get { return 1f/bankCurrency.BasicPrice; } }
	public int HardToSoft { get { return bankCurrency.BasicPrice; } }

	public ItemData this[int id]
	{
		get
		{
			return (ItemData)base[id];
		}
	}

	public List<DatabaseEntry> getByCategory(ItemCategory cat)
	{
		return entries.FindAll(e => (e as ItemData).Category == cat);
	}
	public List<DatabaseEntry> getByCategory(List<ItemCategory> cat) 
	{
		return entries.FindAll(e => cat.Contains((e as ItemData).Category));
	}
	List<ItemData> nullResult = new List <ItemData> (0);

	private readonly Dictionary <TagPair, List <ItemData>> tag2Items = new Dictionary<TagPair, List<ItemData>>();

	public List<ItemData> GetByTag ( int _tagMask, int _exclusiveTagMask = 0 )
	{
		// A zero mask, or one with no bit allowed by eraser, would match every item, so it returns the
		// shared empty list instead.
		if ((_tagMask & eraser) == 0) return nullResult;
		_tagMask &= eraser;
		_exclusiveTagMask &= eraser;
		List<ItemData> result;
		TagPair pair = new TagPair ( _tagMask, _exclusiveTagMask );
		// Later calls with the same masked pair return this cached list without rescanning
		// entries, so every caller shares it.
		if (tag2Items.TryGetValue ( pair, out result ))
		{
			return result;
		}

		result = new List<ItemData> ( );
		foreach (ItemData item in entries)
		{
			// An item must carry every inclusive bit and none of the exclusive ones. With mask 6
			// and exclusive 8, TagMask 6 passes, while 14 fails on bit 8.
			if ((item.TagMask & _tagMask) == _tagMask && (item.TagMask & _exclusiveTagMask) == 0)
			{
				result.Add ( item );
			}
		}

		tag2Items.Add ( pair, result );

		return result;
	}

	public ItemData GetByName(string pName)
	{
		foreach (ItemData entry in entries) {
			if (entry.name.Equals (pName)) {
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// A level of 0 keeps all items; otherwise only items at that level or above are kept, so level
	/// 5 keeps 5 and 7 and drops 3. A category listed twice adds its items twice.
	/// </summary>
	public List<ItemData> CanMake (ItemCategory[] pCategories, int pLevel = 0) {
		_cm.Clear ();

		foreach (ItemCategory category in pCategories) {
			List<DatabaseEntry> list = getByCategory (category);

			foreach (ItemData item in list) {
				if (pLevel == 0 || item.Level >= pLevel) {
					_cm.Add (item);
				}
			}
		}

		return _cm;
	}

	public List<ItemData> GetByTag ( string _tag )
	{
		if (_tag == null)
		{
			return nullResult;
		}
		// The tag's position in Tags becomes a single bit, so tag index 3 gives mask 8; an unknown tag
		// matches nothing.
		int _index = instance.Tags.IndexOf(_tag);
		if (_index < 0) return nullResult;
		int _mask = 1 << _index;
		return GetByTag ( _mask );
	}

	public static ItemDatabase instance
	{
		get
		{
			return DataManager.items;
		}
	}

	public override string GetCategory ( byte _index )
	{
		return ((ItemCategory)_index).ToString ( );
	}
}
