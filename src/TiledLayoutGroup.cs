/*
 * Lays children out in a single row whose spare width is snapped to whole multiples of TileSize.
 * Horizontally, the group sizes children and sums their widths; vertically, it only positions them
 * by their own sizeDelta and takes the tallest. The snapped spare width goes to flexible children,
 * and preferred widths are stretched to fill the rest. Only the horizontal input pass calls the
 * base method that builds rectChildren, so the vertical passes rely on it having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiledLayoutGroup : LayoutGroup
{
	/// <summary>
	/// Added to the snapped spare width before it is handed to flexible children.
	/// </summary>
	public float TotalSizeOffset;
	public float TileSize = 45;

	public enum PreferedRounding : int { Round, Floor, Ceil };
	public PreferedRounding Rounding;

	public TiledLayoutGroup () { }

	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();
		CalcAlongAxis(0, false);
	}

	public override void CalculateLayoutInputVertical()
	{
		CalcAlongAxis(1, false);
	}

	public override void SetLayoutHorizontal()
	{
		SetChildrenAlongAxis(0, false);
	}

	public override void SetLayoutVertical()
	{
		SetChildrenAlongAxis(1, false);
	}

	protected void CalcAlongAxis(int axis, bool isVertical)
	{
		float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
		bool controlSize = (axis == 0);

		float totalMin = combinedPadding;
		float totalPreferred = combinedPadding;
		float totalFlexible = 0;
		// isVertical is always false here, so the height takes the maximum and the width takes the
		// sum.
		bool alongOtherAxis = (isVertical ^ (axis == 1));

		for (var i = 0; i < rectChildren.Count; i++)
		{
			var child = rectChildren[i];
			float min, preferred, flexible;
			GetChildSizes(child, axis, controlSize, false, out min, out preferred, out flexible);

			if (alongOtherAxis)
			{
				totalMin = Mathf.Max(min + combinedPadding, totalMin);
				totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
				totalFlexible = Mathf.Max(flexible, totalFlexible);
			}
			else
			{
				totalMin += min;
				totalPreferred += preferred;
				totalFlexible += flexible;
			}
		}

		// Keeps the preferred total from dropping below the minimum total.
		float widthWithFlexible = Mathf.Max(totalMin, totalPreferred);

		SetLayoutInputForAxis(totalMin, widthWithFlexible, totalFlexible, axis);
	}

	protected void SetChildrenAlongAxis(int axis, bool isVertical)
	{
		float size = rectTransform.rect.size[axis];
		float prefKoef, flexKoef, prefCorrection;
		GetPreferedSizeKoef(axis, out prefKoef, out flexKoef, out prefCorrection);
		bool controlSize = axis == 0;
		float alignmentOnAxis = GetAlignmentOnAxis(axis);

		if (isVertical ^ axis == 1)
		{
			float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);

			for (var i = 0; i < rectChildren.Count; i++)
			{
				RectTransform child = rectChildren[i];
				float minSize, preferredSize, flexibleSize;
				GetChildSizes(child, axis, controlSize, false, out minSize, out preferredSize, out flexibleSize);

				// For height, prefKoef is 1, and min and preferred both equal sizeDelta.y with no
				// flexible part, so alignSize is just the child's own height.
				float alignSize = Mathf.Clamp(innerSize, minSize * prefKoef, flexibleSize > 0? flexKoef : preferredSize * prefKoef);
				float equalsOffset = GetStartOffset(axis, alignSize);
				if (controlSize)
				{
					SetChildAlongAxis(child, axis, equalsOffset, alignSize);
				}
				else
				{
					float alignOffset = (alignSize - child.sizeDelta[axis]) * alignmentOnAxis;
					SetChildAlongAxis(child, axis, equalsOffset + alignOffset);
				}
			}
		}
		else
		{
			float pos = (axis == 0 ? padding.left : padding.top);
			// Shifts the row back by part of the width that rounding added; with Ceil, TileSize 45
			// and 2.44 tiles rounded to 3, the correction is 0.56×45≈25, so centered alignment
			// moves it 12.5.
			pos -= alignmentOnAxis * Mathf.Max(0, prefCorrection * TileSize);

			if (GetTotalFlexibleSize(axis) == 0 && GetTotalPreferredSize(axis) < size)
				pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));

			float t = 0;
			// t blends from minimum to scaled preferred widths; it stays 0 when the minimum and
			// preferred totals are equal.
			if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
				t = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

			float flexibleFactor = 0;
			// Splits the snapped spare width among flexible children in proportion to their
			// flexible values.
			if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0)
				flexibleFactor = flexKoef / GetTotalFlexibleSize(axis);

			for (var i = 0; i < rectChildren.Count; i++)
			{
				RectTransform child = rectChildren[i];
				float minSize, preferredSize, flexibleSize;
				GetChildSizes(child, axis, controlSize, false, out minSize, out preferredSize, out flexibleSize);
				var childSize = Mathf.Lerp(minSize, preferredSize * prefKoef, t) + flexibleSize * flexibleFactor;

				if (controlSize)
				{
					SetChildAlongAxis(child, axis, pos, childSize);
				}
				else
				{
					float offsetInCell = (childSize - child.sizeDelta[axis]) * alignmentOnAxis;
					SetChildAlongAxis(child, axis, pos + offsetInCell);
				}
				pos += childSize;
			}
		}
	}

	float Round(float _value)
	{
		switch (Rounding)
		{
			case PreferedRounding.Round:
				return Mathf.Round(_value);
			case PreferedRounding.Ceil:
				return Mathf.Ceil(_value);
			case PreferedRounding.Floor:
				return Mathf.Floor(_value);

		}
		return _value;
	}

	/// <summary>
	/// Width example with TileSize 45: width 320 and total preferred 210 with padding 10 give
	/// 110/45≈2.44, which Round makes 2, so the spare width is 90, prefKoef is (320−90−10)/200=1.1,
	/// and the correction is −0.44. For height, there is no snapping and the spare width is the
	/// whole height.
	/// </summary>
	protected void GetPreferedSizeKoef(int axis, out float _prefKoef, out float _flexSize, out float _correction)
	{
		if(axis == 1)
		{
			_prefKoef = 1;
			_flexSize = rectTransform.rect.size[axis];
			_correction = 0;
			return;
		}
		float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);

		float size = rectTransform.rect.size[axis];
		float tprefSize = GetTotalPreferredSize(axis);
		_flexSize = Mathf.Max(0, Round((size - tprefSize) / TileSize) * TileSize + TotalSizeOffset);
		_prefKoef = (size - _flexSize - combinedPadding) / (tprefSize - combinedPadding);
		_correction = Mathf.Max(0f, Round((size - tprefSize) / TileSize)) - (size - tprefSize) / TileSize;

		// Without spare tiles, children are never shrunk below their preferred width; width 200
		// would give 0.95, which becomes 1.
		if (_flexSize <= 0 && _prefKoef < 1)
			_prefKoef = 1;
	}

	private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand,
		out float min, out float preferred, out float flexible)
	{
		// Uncontrolled axes read the child's own sizeDelta and have no flexible part.
		if (!controlSize)
		{
			min = child.sizeDelta[axis];
			preferred = min;
			flexible = 0;
		}
		else
		{
			min = LayoutUtility.GetMinSize(child, axis);
			preferred = LayoutUtility.GetPreferredSize(child, axis);
			if (float.IsNaN(preferred))
				preferred = 0;
			
			flexible = LayoutUtility.GetFlexibleSize(child, axis);
		}
		
		// The calls here pass false, so flexible sizes are not forced to 1.
		if (childForceExpand)
			flexible = Mathf.Max(flexible, 1);
	}

	/// <summary>
	/// With an ignoreLayout LayoutElement, the group only marks itself dirty instead of running the
	/// base reaction.
	/// </summary>
	protected override void OnRectTransformDimensionsChange()
	{
		LayoutElement lyt = GetComponent<LayoutElement>();
		if (lyt == null || !lyt.ignoreLayout)
			base.OnRectTransformDimensionsChange();
		else
			SetDirty();
	}
}
