using System.Collections.Generic;
using Mimenia.SDK;

public static partial class Extensions
{
	/// <summary>
	/// The text of the tag in the current language.
	/// </summary>
	public static string Localize(this string _tag)
	{
		return Language.Get(_tag);
	}

	/// <summary>
	/// The text of the tag in the current language, its first letter made capital.
	/// </summary>
	public static string CapitalLocalize(this string _tag)
	{
		string text = Language.Get(_tag);
		return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
	}

	/// <summary>
	/// The name of the language in that language itself (its "LanguageName" tag).
	/// </summary>
	public static string GetLanguageLabel(this LanguageCode _code)
	{
		return Mimenia.SDK.Language.Get(_code, "LanguageName");
	}

	/// <summary>
	/// Adds the value unless the list has it already; true when added.
	/// </summary>
	public static bool AddOnce<T>(this IList<T> _list, T _value)
	{
		if (_list.Contains(_value))
			return false;
		_list.Add(_value);
		return true;
	}
}
