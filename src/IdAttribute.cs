/*
 * An attribute that stores a Type for a field, as QuestDatabase for quest ids.
 */
using System;
using UnityEngine;

public class IdAttribute : PropertyAttribute
{
	public readonly Type type;

	public IdAttribute(Type type)
	{
		this.type = type;
	}
}
