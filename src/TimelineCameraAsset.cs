/*
 * Camera clip asset that builds a TimelineCameraPlayable and gives it the camera resolved through
 * the graph's exposed-reference resolver.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineCameraAsset : PlayableAsset
{
    public ExposedReference<Camera> TargetCamera;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var playable = ScriptPlayable<TimelineCameraPlayable>.Create(graph);
        playable.GetBehaviour().Init(TargetCamera.Resolve(graph.GetResolver()));
        return playable;
    }
}
