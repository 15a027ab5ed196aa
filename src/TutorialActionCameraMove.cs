/*
 * Moves the game camera to the owner's targets inside a coroutine and orders the zoom around the
 * pan. If the target zoom value is larger than the current one, the zoom runs before the pan;
 * otherwise it runs after. Entity targets are framed at an averaged position or followed. A
 * non-RectTransform UI target is used only when there are no entity targets. Between pan and late
 * zoom, the coroutine waits for the camera's reach event or a real-time timeout. With
 * WaitForAnimation off the action completes right after starting the coroutine; otherwise the
 * coroutine completes it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Debug = UnityEngine.Debug;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionCameraMove : TutorialAction
{
    public const string Name = "Camera/Move";
    public const string Description = "Двигает камеру к цели.";

    public GameCamera.ZoomLevel Zoom = GameCamera.ZoomLevel.Normal;
    public bool Follow = false;
    public bool ShowAll = false;

    public bool WaitForAnimation = false;

    bool doContinue = false;

    protected override void Begin()
    {
        StartCoroutine(PlayInOrder());
        if(!WaitForAnimation)
        {
            Complete();
        }
    }

    protected override void End()
    {
        base.End();

        // Also unsubscribes here, which covers runs where the coroutine does not reach its own
        // unsubscribe.
        GameCamera.OnCameraReach -= OnCamReached;
    }

    private IEnumerator PlayInOrder()
    {
        float currentZoom = GameCamera.Instance.zoom;
        float targetZoomLevel = GameCamera.Instance.GetZoomValue(Zoom);

        bool playZoomFirst = targetZoomLevel > currentZoom;

        // Differences under 0.05 are zoomed without animation and without the following wait; for
        // example, current 5.0 and target 5.03 gives skipZoom true.
        bool skipZoom = (Mathf.Abs((targetZoomLevel - currentZoom)) < 0.05f);

        if(playZoomFirst)
        {
            GameCamera.Instance.Zoom(Zoom, skipZoom);

            if(!skipZoom)
            {
                yield return new WaitForSeconds(0.5f);
            }
        }

        // Reset before subscribing, so a reach flag left from an earlier run cannot end the wait
        // below early.
        doContinue = false;

        GameCamera.OnCameraReach += OnCamReached;

        if(Owner.Targets.Count > 0)
        {
            if(!Follow)
            {
                Vector3 p = Vector3.zero;

                // Only the first target is framed unless ShowAll is set. For example, two targets
                // at x=0 and x=10 with ShowAll give a centre at x=5, each point raised by the
                // height offset for its map object.
                int targetCount = ShowAll ? Owner.Targets.Count : 1;

                for(int i = 0; i < targetCount; ++i)
                {
                    EntityBase target = Owner.Targets[i];

                    var mapData = target.GetData<ComponentMapObjectData>();
                    MapObject mapObject = mapData != null ? mapData.mapObject : null;
					
					p += target.ViewObjectWorldPosition + GameCamera.Instance.PointHeightOffset(mapObject);
                }

                p /= targetCount;
			
                GameCamera.Instance.Show(p);
            }
            else if(Owner.Targets.Count == 1)
            {
                GameCamera.Instance.Follow(Owner.Targets[0].ViewObjectTransform);
            }
            else
            {
                Transform[] ss = new Transform[Owner.Targets.Count];
                for(int i = Owner.Targets.Count - 1; i >= 0; --i)
                    ss[i] = Owner.Targets[i].ViewObjectTransform;

                GameCamera.Instance.Follow(ss);
            }
        }
        else if(Owner.UITargets.Count > 0 && !(Owner.UITargets[0].transform is RectTransform))
        {
            if(!Follow)
            {
                GameCamera.Instance.Show(Owner.UITargets[0].transform.position);
            }
            else
            {
                GameCamera.Instance.Follow(Owner.UITargets[0].transform);
            }
        }

        // The timeout uses unscaled real time, so ShowDurationDefault still elapses when the time
        // scale is zero; the reach event can end the wait sooner.
        var endTIme = Time.realtimeSinceStartup + GameCamera.Instance.ShowDurationDefault;
        while(!doContinue && Time.realtimeSinceStartup < endTIme)
        {
            yield return null;
        }

        GameCamera.OnCameraReach -= OnCamReached;

        if(!playZoomFirst)
        {
            GameCamera.Instance.Zoom(Zoom, skipZoom);
            if(!skipZoom)
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        // Only this branch completes the action, because Begin already did so when
        // WaitForAnimation is false.
        if(WaitForAnimation)
        {
            Complete();
        }

        yield return null;
    }

    void OnCamReached()
    {
        doContinue = true;
    }
}
