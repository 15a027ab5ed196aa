using UnityEngine;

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

	/// <summary>
	/// Place in the owner list, from 0.
	/// </summary>
	public int index;
}
