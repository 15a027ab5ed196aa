/*
 * A layout group that ignores sizes and places each child at the world position and rotation of a
 * matching transform in Positions. Placement happens only in the vertical pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedLayoutGroup : LayoutGroup
{
    public override void CalculateLayoutInputVertical()
    {
    }

    public override void SetLayoutHorizontal()
    {
    }

    public override void SetLayoutVertical()
    {
        SetChildrenAlongAxis(1);
    }

    [Tooltip("Элементы будут расположены на указанных точках")]
    public RectTransform[] Positions = new RectTransform[0];

    protected void SetChildrenAlongAxis(int axis)
    {
        if (Positions.Length == 0)
        {
            return;
        }

        // A child beyond the end of Positions gets whatever GetClamped returns for its index.
        for (int i = 0; i < rectChildren.Count; i++)
        {
            SetChildRotation(rectChildren[i], Positions.GetClamped(i));
        }
    }

    protected void SetChildRotation(RectTransform _target, RectTransform _source)
    {
        if (_target == null || _source == null)
        {
            return;
        }

        // These properties are registered as driven by this group, so they are locked in the
        // inspector while the group controls them.
        m_Tracker.Add(this, _target, DrivenTransformProperties.AnchoredPosition3D);
        m_Tracker.Add(this, _target, DrivenTransformProperties.RotationX);
        _target.rotation = _source.rotation;
        _target.position = _source.position;
    }

    protected override void OnRectTransformDimensionsChange()
    {
        var layoutElement = GetComponent<LayoutElement>();
        // When this object's own LayoutElement has ignoreLayout set, the group only marks itself
        // dirty instead of running the base handling.
        if (layoutElement == null || layoutElement.ignoreLayout == false)
            base.OnRectTransformDimensionsChange();
        else
            SetDirty();
    }
}
