/*
 * Shrinks this element as it nears the left or right edge of a ScrollRect viewport, recomputing on
 * every scroll change while enabled. Scale lerps from the initial scale toward zero on the axes
 * weighted by ScalingAxes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarEdgeScaling : MonoBehaviour
{
	public ScrollRect Owner;
	public Vector2 Edge = new Vector2(0f, 10f);
	public Vector2 ScalingAxes = new Vector2(1f, 1f);

	[SerializeField, HideInInspector]
	private Vector3 initScale;

	private RectTransform trans;
	private RectTransform view;

	private void Reset()
	{
		Owner = GetComponentInParent<ScrollRect>();
	}

	private void Awake()
	{
		view = Owner.viewport ?? Owner.GetComponent<RectTransform> ();
		trans = (RectTransform)transform;
		// initScale is serialized, so it is captured only while still unset.
		if(initScale.x <= 0)
			initScale = trans.localScale;
	}

	void OnEnable ()
	{
		Owner.onValueChanged.AddListener (OnMoved);
		OnMoved (Vector3.zero);
	}

	private void OnDisable()
	{
		Owner.onValueChanged.RemoveListener(OnMoved);
	}

	void OnMoved (Vector2 _arg0)
	{
		var localPos = view.InverseTransformPoint (trans.position);
		var size = view.rect.width;
		var edgeAxis = size * .5f;
		// Distance to the nearer viewport edge, corrected for the pivot; with width 200, pivot 0.5
		// and local x 95, it is 5.
		var distance = edgeAxis - Mathf.Abs(localPos.x + size * (view.pivot.x - .5f));
		var offset = 0f;
		// Edge.y is where shrinking starts and Edge.x is where the scale reaches zero; with
		// (0,10), a distance of 5 gives offset 0.5, which is half scale.
		if(distance < Edge.y)
			offset = Mathf.Min(1f, (Edge.y - distance) / (Edge.y - Edge.x));
		trans.localScale = new Vector3(Mathf.Lerp(initScale.x, 0f, ScalingAxes.x * offset), 
			Mathf.Lerp(initScale.y, 0f, ScalingAxes.y * offset), 1f);
	}
}
