using System;

/// <summary>
/// A name set in the inspector that is used as a string key.
/// </summary>
[Serializable]
public class StringHashed
{
	public string Value = string.Empty;

	public static implicit operator StringHashed(string _value)
	{
		return new StringHashed { Value = _value };
	}

	public static implicit operator string(StringHashed _value)
	{
		return _value.Value;
	}
}
