/*
 * Completes a tutorial step when the player clicks a chosen UI object. Begin searches the owner's
 * UI targets for a Button, first in children and then in parents, and uses the first one found. If
 * it finds a Button it listens to onClick. Otherwise it follows GraphicRaycasterEx raycasts and
 * treats a press on a target followed by a matching release as a click. In both cases the clicked
 * object or objects are registered with GameCamera.Allow under this condition, and End undoes that
 * with Disallow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Срабатывает при нажатии на определенный объект
/// </summary>
public class TutorialConditionClickUI : TutorialCondition
{
    public const string Name = "Conditions/UIClicked";

    public const string Description = "Срабатывает при нажатии на определенный объект";

    private Button UIElement;

    private bool isPressed;

    protected override void Begin()
    {
        // The loop stops at the first target that yields a Button, so later UI targets are never
        // listened to.
        for (int i = 0; i < Owner.UITargets.Count; i++)
        {
            UIElement = Owner.UITargets[i].GetComponentInChildren<Button>();

            if (UIElement == null)
            {
                UIElement = Owner.UITargets[i].GetComponentInParent<Button>();
            }

            if (UIElement != null)
            {
                break;
            }
        }

        // When no Button exists anywhere, the step falls back to raycast events; the two OnCheckUI
        // overloads are matched to the two events by signature.
        if (UIElement == null)
        {
            GraphicRaycasterEx.OnRaycast += OnCheckUI;
            GraphicRaycasterEx.OnEmptyRaycast += OnCheckUI;
            GameCamera.Allow(this, GameCamera.Restrictions.None, null, UITargets);
            return;
        }

        GameCamera.Allow(this, GameCamera.Restrictions.None, null, UIElement.gameObject);
        UIElement.onClick.AddListener(UIClicked);
    }

    protected override void End()
    {
        GraphicRaycasterEx.OnRaycast -= OnCheckUI;
        GraphicRaycasterEx.OnEmptyRaycast -= OnCheckUI;
        if (UIElement != null)
        {
            UIElement.onClick.RemoveListener(UIClicked);
            UIElement = null;
        }
        GameCamera.Disallow(this);
    }

    private void UIClicked()
    {
        Complete();
    }

    /// <summary>
    /// Works in two phases keyed by isPressed. A press whose handler object is a target, or an
    /// ancestor of one (IsChildOf also accepts the object itself), sets isPressed. A following
    /// release completes the step. Any other event that passes the guard but matches no target
    /// clears isPressed.
    /// </summary>
    private void OnCheckUI(List<RaycastResult> _raycastResults, PointerEventData _data)
    {
        if (!isPressed && _data.eligibleForClick || (isPressed && !_data.eligibleForClick && _data.lastPress != null))
        {
            for (int i = UITargets.Count - 1; i >= 0; i--)
            {
                GameObject target = UITargets[i];

                if (target == null)
                {
                    continue;
                }


                // First phase: the press must land on an object that contains a target (a spot
                // without a click handler has no pointerPress).
                if (!isPressed)
                {
                    if (_data.pointerPress != null && target.transform.IsChildOf(_data.pointerPress.transform))
                    {
                        // Нажали
                        isPressed = true;
                        Debug.Log("IsPressed");
                        return;
                    }
                }
                else if (_data.lastPress == _data.pointerPressRaycast.gameObject && target.transform.IsChildOf(_data.lastPress.transform))
                {
                    // Нажатие смещается
                    isPressed = false;
                    Complete();
                    return;
                }
            }
            isPressed = false;
        }
    }

    /// <summary>
    /// Raycasts that hit nothing only clear a pending press once it is no longer eligible for a
    /// click, so a release over empty space cancels the press.
    /// </summary>
    private void OnCheckUI(PointerEventData _data)
    {
        if (isPressed && !_data.eligibleForClick)
        {
            isPressed = false;
        }
    }
}
