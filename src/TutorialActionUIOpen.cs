/*
 * Opens the window of the serialized WindowBase type through GUIManager, optionally for the first
 * owner target, then completes. A null Target just completes.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using System;
using System.Linq;
using UnityEngine;

public class TutorialActionUIOpen : TutorialAction
{
	public const string Name = "Windows/OpenWindow";

	[TypeSerialisedFilter(typeof(WindowBase))]
	public TypeSerialized Target;

	public bool OpenForTarget;

	protected override void Begin()
	{
		if (Target != null)
		{
			var w = GUIManager.Instance.GetWindow((Type)Target);
			if (OpenForTarget)
				w.Open(Owner.Targets.First()); 
			else
			w.Open(false);
		}

		Complete();
	}
}
