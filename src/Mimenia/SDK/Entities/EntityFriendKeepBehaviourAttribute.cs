/*
 * Marker attribute with no members, carrying no data of its own.
 */
using System;

namespace Mimenia.SDK.Entities
{
	public class EntityFriendKeepBehaviourAttribute : Attribute
	{
	}
}
