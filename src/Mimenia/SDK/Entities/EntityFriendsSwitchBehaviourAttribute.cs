/*
 * Attribute that stores the behaviour type given to its constructor as TargetBahviour.
 */
using System;

namespace Mimenia.SDK.Entities
{
	public class EntityFriendsSwitchBehaviourAttribute : Attribute
	{
		public readonly Type TargetBahviour;

		public EntityFriendsSwitchBehaviourAttribute(Type _targetBahviour)
		{
			TargetBahviour = _targetBahviour;
		}
	}
}
