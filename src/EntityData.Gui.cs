using UnityEngine;

public partial class EntityData
{
	/// <summary>
	/// The icon that windows show; when it is not set they show icon.
	/// </summary>
	public Sprite IconGUI;
}
