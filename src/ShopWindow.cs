using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

/// <summary>
/// Магазин сущностей: открывается на категории и, если задано, на одной сущности из неё.
/// </summary>
public class ShopWindow : WindowBase
{
	public EntityCategory Category { get; private set; }

	/// <summary>
	/// The entity the shop was opened on; null when it shows a whole category.
	/// </summary>
	public EntityData Selected { get; private set; }

	/// <summary>
	/// What the shop shows: the entities of its category.
	/// </summary>
	public List<DatabaseEntry> Entries
	{
		get { return EntityDatabase.instance.GetByCategory(Category); }
	}

	public static void Show()
	{
		Show(EntityCategory.None, null);
	}

	public static void Show(EntityCategory _category)
	{
		Show(_category, null);
	}

	public static void Show(EntityData _entity)
	{
		Show(_entity != null ? _entity.Category : EntityCategory.None, _entity);
	}

	private static void Show(EntityCategory _category, EntityData _entity)
	{
		ShopWindow window = GetElement<ShopWindow>();
		if (window == null) return;
		window.Category = _category;
		window.Selected = _entity;
		window.Open();
	}
}
