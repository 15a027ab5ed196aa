using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Элемент списка GUIList: знает своё место в списке.
/// </summary>
public class GUIItem : MonoBehaviour
{
	/// <summary>
	/// Colours of enough and too little.
	/// </summary>
	public static readonly Color GoodColor = new Color(0.55f, 0.9f, 0.25f);
	public static readonly Color BadColor = new Color(1f, 0.3f, 0.25f);
	public static readonly Color StandartColor = Color.white;

	/// <summary>
	/// Place in the owner list, from 0.
	/// </summary>
	public int index;

	/// <summary>
	/// Shows the item, filled anew.
	/// </summary>
	public virtual void Init()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Lets the item go before its owner list hides or reuses it.
	/// </summary>
	public virtual void Deinit()
	{
	}

	protected void ExtendedChangeColor(Color _color, Text _text)
	{
		_text.color = _color;
	}
}
