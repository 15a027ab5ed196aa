/*
 * Inspector attributes: one marks a locale tag field, the other carries a list of strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocaleTagAttribute : PropertyAttribute
{
	
}
public class LocaleTagListAttribute : PropertyAttribute
{
	public List<string> childList;

	public LocaleTagListAttribute(params string[] _values)
	{
		childList = new List<string>(_values);
	}
}
