/*
 * Wraps a localization tag that converts implicitly to and from string: assigning a string stores
 * it as the tag, and reading yields Language.Get of the tag, or null for a null tag.
 */
using System;
using Mimenia.SDK;
using UnityEngine;

[Serializable]
public class StringLocale
{
	[SerializeField]
	string tag;
	public string Tag
	{
		get { return tag; }
		set { tag = value; }
	}

	public string Text
	{
		get { return tag != null ? Language.Get(tag) : null; }
		// The setter stores the tag, not display text.
		set { tag = value; }
	}

	public StringLocale(string _tag)
	{
		tag = _tag;
	}

	public static implicit operator string(StringLocale _text)
	{
		return _text != null ? _text.Text : null;
	}

	public static implicit operator StringLocale(string _text)
	{
		return new StringLocale(_text);
	}

	public override string ToString ()
	{
		return Text;
	}
}

public static class _StringLocale
{
	/// <summary>
	/// True only for a non-null wrapper with a non-empty tag.
	/// </summary>
	public static bool IsAssigned(this StringLocale _str)
	{
		return _str != null && !string.IsNullOrEmpty(_str.Tag);
	}
}
