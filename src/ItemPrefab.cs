using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Клетка предмета или сущности: значок и подпись (количество, "есть/нужно" или метка).
/// </summary>
public class ItemPrefab : GUIItem
{
	[SerializeField]
	protected Image Icon;

	[SerializeField]
	protected Text CountText;

	/// <summary>
	/// Optional pop of the icon played on each Init.
	/// </summary>
	public UITweener iconScaleTweener;

	public DatabaseEntry Entry { get; private set; }

	public int CountTextSize
	{
		set { CountText.fontSize = value; }
	}

	protected virtual void Awake()
	{
		if (iconScaleTweener == null)
			iconScaleTweener = Icon.GetComponent<UITweener>();
	}

	/// <summary>
	/// Shows the entry's icon (none for a null entry) and the text in the colour; _isActive switches the cell on or off.
	/// </summary>
	public virtual void Init(DatabaseEntry _entry, Color _color, string _text, bool _isActive = true)
	{
		Entry = _entry;
		Icon.enabled = _entry != null;
		Icon.sprite = _entry != null ? _entry.icon : null;
		CountText.text = _text;
		CountText.color = _color;
		gameObject.SetActive(_isActive);

		if (iconScaleTweener != null)
		{
			iconScaleTweener.ResetToBeginning();
			iconScaleTweener.PlayForward();
		}
	}

	/// <summary>
	/// Owned against needed, e.g. "2/5", good when enough.
	/// </summary>
	public virtual void Init(DatabaseEntry _entry, int _needed, int _owned, bool _isActive = true)
	{
		Init(_entry, _owned >= _needed ? GoodColor : BadColor, _owned + "/" + _needed, _isActive);
	}

	public void Init(DatabaseEntry _entry, string _text, bool _isActive)
	{
		Init(_entry, Color.white, _text, _isActive);
	}

	/// <summary>
	/// The entry with another icon, e.g. the entity's GUI icon.
	/// </summary>
	public void Init(Sprite _icon, DatabaseEntry _entry, string _text = null)
	{
		Init(_entry, _text, true);
		Icon.enabled = _icon != null;
		Icon.sprite = _icon;
	}

	/// <summary>
	/// The item's count, or with _compareOwned the player's count against it.
	/// </summary>
	public void Init(Item _item, bool _compareOwned, bool _isActive)
	{
		if (_compareOwned)
			Init(_item.Data, (int)_item.Count, Mimenia.SDK.Player.Current.Items.ItemCount(_item.id), _isActive);
		else
			Init(_item.Data, ((int)_item.Count).ToString(), _isActive);
	}

	// added for money
	/// <summary>
	/// An icon and a label with no entry, e.g. a VIP ability.
	/// </summary>
	public void Init(Sprite _icon, string _text)
	{
		Init(_icon, null, _text);
	}

	protected virtual void OnEnable()
	{
	}
}
