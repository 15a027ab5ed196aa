/*
 * Keeps static lists of visible speed-up buttons, split into main and secondary, and reports which
 * entities the current button targets. The target list comes from its ancestor windows. Current
 * prefers the last secondary button when the main one is not requested, and otherwise falls back
 * to the last main one. GetTargets walks TargetWindows from the end and returns the first
 * non-empty target list from an open window implementing ITargetedWindow. OnDisable removes the
 * button from the list matching IsSecondary and raises OnHide.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using JetBrains.Annotations;
using UnityEngine;

public class UISpeedUpButton : MonoBehaviour
{
	// ReSharper disable once CollectionNeverQueried.Global
	public static List<UISpeedUpButton> MainVisible = new List<UISpeedUpButton>(4);
	public static List<UISpeedUpButton> SecondaryVisible = new List<UISpeedUpButton>(4);

	public static Action OnShow;
	public static Action OnHide;

	public WindowBase[] TargetWindows;
	public bool IsSecondary;

	/// <summary>
	/// A shared empty array keeps GetTargets from returning null, as its NotNull mark promises.
	/// </summary>
	private static readonly EntityBase[] nullList = new EntityBase[0];

	public static UISpeedUpButton Current(bool _isMain)
	{
		if (!_isMain)
		{
			var secondary = SecondaryVisible.Last();
			if (secondary != null)
				return secondary;
		}
		return MainVisible.Last();
	}

	[NotNull]
	public EntityBase[] GetTargets()
	{
		for (var index = TargetWindows.Length - 1; index >= 0; index--)
		{
			var targetWindow = TargetWindows[index];
			if (!targetWindow.IsOpened)
				continue;
			var targeted = targetWindow as ITargetedWindow;
			if (targeted == null)
				continue;
			var targets = targeted.GetTargets();
			if (targets != null && targets.Length > 0)
				return targets;
		}
		return nullList;
	}

	/// <summary>
	/// True when any given entity is among the current button's targets; false when there is no
	/// current button or no overlap.
	/// </summary>
	public static bool GotTarget(bool _isMain, params EntityBase[] _list)
    {
        var current = Current(_isMain);
        if (current == null)
            return false;
        var targets = current.GetTargets();
        for (var i = _list.Length - 1; i >= 0; i--)
        {
            if (targets.Contains(_list[i]))
                return true;
        }
        return false;
    }

	public static bool GotTarget(bool _isMain, params iComponentData[] _list)
	{
		var current = Current(_isMain);
		if (current == null)
			return false;
		var targets = current.GetTargets();
		for (var i = _list.Length - 1; i >= 0; i--)
		{
			// Component data is matched through the entity it belongs to.
			if (targets.Contains(_list[i].Entity))
				return true;
		}
		return false;
    }

    private void OnValidate()
    {
        // Refreshed in the editor, and it includes inactive ancestor windows.
        TargetWindows = GetComponentsInParent<WindowBase>(true);
    }

    private void OnDisable()
    {
	    if (IsSecondary)
		    SecondaryVisible.Remove(this);
	    else
		    MainVisible.Remove(this);
		OnHide.Execute();
    }
}
