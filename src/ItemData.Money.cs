using Mimenia.SDK;

public partial class ItemData
{
	/// <summary>
	/// The item's description of a kind: its tag "<name>_<kind>" in the string table, else the
	/// kind's default text (_isDefault).
	/// </summary>
	public void GetDecription(ItemDescription.Type _type, out string _text, out bool _isDefault)
	{
		string tag = name + "_" + _type;
		_text = Language.Get(tag);
		_isDefault = _text == tag;
		if (_isDefault) _text = ItemDescription.Defaults[(int)_type];
	}
}
