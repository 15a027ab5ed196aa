using System.Collections.Generic;

public partial class GUIList
{
	/// <summary>
	/// The items in use.
	/// </summary>
	public IEnumerable<GUIItem> entries
	{
		get { return items.GetRange(0, used); }
	}
}
