/*
 * Road mesh piece bound to the Path preset; Awake, which also runs in the editor, starts from one
 * origin point and rebuilds with the preset's settings.
 */
using UnityEngine;
using Mimenia.SDK.Road;

/// <summary>
/// Фрагмент дороги
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class PathFragment : RoadBase
{
	private void Awake()
	{
		Init(new[] { Vector2.zero });
		var roadTypeSettings = RoadTypeData.instance.GetSettings(Mimenia.SDK.Road.Path.Instance.presetName);
		ReBuild(true, roadTypeSettings);
	}

	public override void SetTags(RoadPoint roadPoint)
	{
	}
}
