/*
 * A horizontal layout group that places children like the built-in one but bends the row. Each
 * child gets an extra shift along the axis from a sine of its position in the row, and a z
 * rotation from a cosine. Both layout passes call the same routine with isVertical false. The
 * horizontal pass therefore places children one after another, while the vertical pass fits each
 * child into the cross size and sets its rotation. Offsets are scaled by the child count, so more
 * children bend further.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("Layout/Extensions/Curved Layout")]
    public class CurvedLayout : HorizontalLayoutGroup
    {
        public Vector3 CurveOffset;
        public float Rotation;

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxisCurved(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxisCurved(1, false);
        }

        /// <summary>
        /// Example with 5 children and CurveOffset[axis] of 10, so the offset is 50. Index 2 gives
        /// progress 0.5, sin 1 and cos 0: shift +25, no rotation. Index 0 gives sin 0 and cos 1:
        /// shift -25 and rotation Rotation×5. Index 4 rotates -Rotation×5. A single child gets no
        /// offset.
        /// </summary>
        private Vector2 GetCurveOffset(int _index, int _totalCount, int _axis)
        {
            if(_totalCount <= 1) return Vector2.zero;

            float progress = ((float)_index) / (_totalCount - 1);
            float sin = Mathf.Sin(progress * Mathf.PI);
            float cos = Mathf.Cos(progress * Mathf.PI);

            float offset = CurveOffset[_axis] * _totalCount;
            return new Vector2((sin - 0.5f) * offset, cos * Rotation * _totalCount);
        }

        protected void SetChildrenAlongAxisCurved(int axis, bool isVertical)
        {
            // Get size
            float num = rectTransform.rect.size[axis];

            // The width or height flags are chosen by axis, so one routine serves both passes.
            bool controlSize = axis == 0 ? this.m_ChildControlWidth : this.m_ChildControlHeight;
            bool childForceExpand = axis == 0 ? this.childForceExpandWidth : this.childForceExpandHeight;
            float alignmentOnAxis = GetAlignmentOnAxis(axis);

            // With isVertical false, axis 1 takes this branch and axis 0 takes the other one.
            if(isVertical ^ axis == 1)
            { // Along alignment
                float num2 = num - (axis == 0 ? this.padding.horizontal : this.padding.vertical);
                for(int i = 0; i < base.rectChildren.Count; ++i)
                {
                    RectTransform child = base.rectChildren[i];

                    Vector2 offset = GetCurveOffset(i, rectChildren.Count, axis);
                    // Rotation is only written here, so it comes from the vertical pass.
                    child.localRotation = Quaternion.Euler(0f, 0f, offset.y);
                    GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);
                    // Example: inner size 80, min 20, preferred 50 gives 50 with no flexibility.
                    // With flexibility, the upper bound becomes the full size (say 100), so 80 is
                    // used. An inner size below min yields min.
                    float size2 = Mathf.Clamp(num2, min, (flexible > 0f ? num : preferred));
                    float startOffset2 = GetStartOffset(axis, size2) + offset.x;
                    if(controlSize)
                    {
                        SetChildAlongAxis(child, axis, startOffset2, size2);
                    }
                    else
                    {
                        // When the group does not size the child, the child keeps its own size and
                        // is shifted within the cell by alignment.
                        float offsetInCell = (size2 - child.sizeDelta[axis]) * alignmentOnAxis;
                        SetChildAlongAxis(child, axis, startOffset2 + offsetInCell);
                    }
                }
            }
            else
            { // Vertical alignment
                float totalPrefSize = GetTotalPreferredSize(axis);
                float pos = (axis == 0 ? padding.left : padding.top);
                // With nothing flexible and spare room, the row starts at the aligned position
                // instead of the leading padding.
                if(GetTotalFlexibleSize(axis) == 0 && totalPrefSize < num)
                    pos = GetStartOffset(axis, totalPrefSize - (axis == 0 ? padding.horizontal : padding.vertical));

                float t = 0;
                // t moves children from min toward preferred as space allows; u shares any space
                // beyond preferred per unit of flexibility. Example: size 300, total min 100,
                // preferred 200, flexible 2 gives t = 1 and u = 50, so a child with flexibility 1
                // grows 50 past preferred.
                if(GetTotalMinSize(axis) != totalPrefSize)
                    t = Mathf.Clamp01((num - GetTotalMinSize(axis)) / (totalPrefSize - GetTotalMinSize(axis)));
                float u = 0f;
                if(num > totalPrefSize && GetTotalFlexibleSize(axis) > 0f)
                    u = (num - totalPrefSize) / GetTotalFlexibleSize(axis);

                for(int i = 0; i < base.rectChildren.Count; ++i)
                {
                    RectTransform child = base.rectChildren[i];

                    Vector2 offset = GetCurveOffset(i, rectChildren.Count, axis);

                    GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);
                    float size3 = Mathf.Lerp(min, preferred, t) + flexible * u;
                    if(controlSize)
                    {
                        SetChildAlongAxis(child, axis, pos + offset.x, size3);
                    }
                    else
                    {
                        float offsetInCell = (size3 - child.sizeDelta[axis]) * alignmentOnAxis;
                        SetChildAlongAxis(child, axis, pos + offsetInCell + offset.x);
                    }
                    // The advance uses only size and spacing, so curve shifts never accumulate
                    // along the row.
                    pos += size3 + this.spacing;
                }
            }
        }

        /// <summary>
        /// Get the sizes for the child given the axis.
        /// </summary>
        /// <param name="child">Child to get the sizes for.</param>
        /// <param name="axis">Axis to get sizes for.</param>
        /// <param name="controlSize">Is the size controlled?</param>
        /// <param name="childForceExpand">Is the child forced to expand?</param>
        /// <param name="min">The minimum size.</param>
        /// <param name="preferred">The preferred size.</param>
        /// <param name="flexible">The flexibile size.</param>
        private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand,
                out float min, out float preferred, out float flexible)
        {
            // Without size control, the child's current sizeDelta counts as both min and
            // preferred, with no flexibility.
            if(!controlSize)
            {
                min = child.sizeDelta[axis];
                preferred = min;
                flexible = 0;
            }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }

            // Forcing expansion makes flexibility at least 1, so the child shares any extra space.
            if(childForceExpand)
                flexible = Mathf.Max(flexible, 1);
        }
    }
}
