/*
 * Runs the standard UI raycast, then lets static subscribers inspect or filter the hits; if
 * nothing was hit, a separate event fires with the pointer data instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicRaycasterEx : GraphicRaycaster
{
	public static event Action<List<RaycastResult>, PointerEventData> OnRaycast;
	public static event Action<PointerEventData> OnEmptyRaycast;

	public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        base.Raycast(eventData, resultAppendList);

		bool clear = false;
		if (resultAppendList.Count > 0)
		{
			OnRaycast?.Execute(resultAppendList, eventData);
			// Subscribers removed every hit, so a single result on the game camera object replaces
			// them below.
			if (resultAppendList.Count == 0)
			{
				clear = true;
			}
		}
		else 
		{ 
			OnEmptyRaycast?.Execute(eventData);
		}

		if (!clear)
			return;
		resultAppendList.Clear();
		resultAppendList.Add(new RaycastResult() { gameObject = GameCamera.Instance.gameObject, module = this });
	}
}
