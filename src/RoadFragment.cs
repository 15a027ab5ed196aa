/*
 * Road mesh piece for TheRoad: Awake, which also runs in the editor, seeds one origin point and
 * rebuilds with the preset TheRoad names.
 */
using UnityEngine;
using Mimenia.SDK.Road;

/// <summary>
/// Фрагмент дороги
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class RoadFragment : RoadBase
{
	private void Awake()
	{
		Init(new[] { Vector2.zero });
		var roadTypeSettings = RoadTypeData.instance.GetSettings(TheRoad.Instance.presetName);
		ReBuild(true, roadTypeSettings);
	}

	public override void SetTags(RoadPoint roadPoint)
	{
	}
}
