using System.Collections.Generic;
using Mimenia.SDK.GUI;
using UnityEngine;

using static Easing;

/// <summary>
/// Указатель интерфейса (рука, стрелка, рамка), что висит над одной или несколькими целями: объектами мира
/// или элементами интерфейса. Живёт в пуле "gui" под канвасом GUIManager; FloatingGUI решает, показан ли он.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public abstract class FloatingElement : MonoBehaviour
{
	public enum UISpace
	{
		WorldSpace,
		ScreenSpace
	}

	/// <summary>
	/// One target: a world object (seen through the main camera) or a GUI element (a RectTransform).
	/// </summary>
	public class TargetElement
	{
		public readonly Transform Target;
		public readonly UISpace Space;
		private readonly Vector3 offset;
		private readonly EaseFunction easer;

		public TargetElement(Transform _target, Vector3 _offset, EaseFunction _easer)
		{
			Target = _target;
			Space = _target is RectTransform ? UISpace.ScreenSpace : UISpace.WorldSpace;
			offset = _offset;
			easer = _easer ?? Linear;
		}

		/// <summary>
		/// Moves from _from to _to by this target's easing, _t running 0..1.
		/// </summary>
		public Vector2 Ease(Vector2 _from, Vector2 _to, float _t)
		{
			return new Vector2(easer(_from.x, _to.x, _t), easer(_from.y, _to.y, _t));
		}

		/// <summary>
		/// The target's point in the canvas: a world object's position plus the offset in world units, or a GUI
		/// element's centre moved by the offset in halves of its size (so Vector3.up is its top edge).
		/// </summary>
		public Vector2 GetPosition(RectTransform _canvas)
		{
			Vector2 screen;
			if (Space == UISpace.WorldSpace)
			{
				screen = RectTransformUtility.WorldToScreenPoint(Camera.main, Target.position + offset);
			}
			else
			{
				Rect rect = ((RectTransform)Target).rect;
				screen = RectTransformUtility.WorldToScreenPoint(GUIManager.Camera, Target.TransformPoint(rect.center + Vector2.Scale(offset, rect.size) * 0.5f));
			}
			Vector2 local;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas, screen, GUIManager.Camera, out local);
			return local;
		}
	}

	/// <summary>
	/// The targets in the order the element goes through them.
	/// </summary>
	protected readonly List<TargetElement> Targets = new List<TargetElement>();

	/// <summary>
	/// Where between the targets the element is: 1.5 is halfway from the second to the third.
	/// </summary>
	protected float CurrentTarget;

	protected RectTransform rectTransform;

	protected RectTransform canvasRectT;

	/// <summary>
	/// FloatingGUI shows only the active elements; one at a time is.
	/// </summary>
	public bool IsActive { get; set; } = true;

	/// <summary>
	/// An owner may hide its element for a while without removing it.
	/// </summary>
	public bool IsVisible { get; set; } = true;

	/// <summary>
	/// The first target.
	/// </summary>
	public Transform Target
	{
		get { return Targets.Count > 0 ? Targets[0].Target : null; }
	}

	protected virtual void OnEnable()
	{
		rectTransform = (RectTransform)transform;
		canvasRectT = (RectTransform)GUIManager.Canvas.transform;
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}

	public void Show()
	{
		gameObject.SetActive(true);
		OnShow();
	}

	/// <summary>
	/// Forgets the targets and goes back to the "gui" pool.
	/// </summary>
	public void Hide()
	{
		Targets.Clear();
		OnHide();
		PoolManager.Pools["gui"].Despawn(transform);
	}

	/// <summary>
	/// Points at this target only.
	/// </summary>
	public void Set(Transform _target, Vector3 _offset, EaseFunction _easer = null)
	{
		Targets.Clear();
		CurrentTarget = 0f;
		Add(_target, _offset, _easer);
	}

	/// <summary>
	/// Adds a target after the others.
	/// </summary>
	public void Add(Transform _target, Vector3 _offset, EaseFunction _easer = null)
	{
		Targets.Add(new TargetElement(_target, _offset, _easer));
	}

	/// <summary>
	/// Follows the targets after they have moved in this frame.
	/// </summary>
	void LateUpdate()
	{
		if (Targets.Count == 0)
			return;
		int left = Mathf.Clamp(Mathf.FloorToInt(CurrentTarget), 0, Targets.Count - 1);
		int right = Mathf.Min(left + 1, Targets.Count - 1);
		OnUpdate(Targets[left], Targets[right], Mathf.Clamp01(CurrentTarget - left));
	}

	/// <summary>
	/// Puts the element between two targets, _mix of the way from _left to _right.
	/// </summary>
	protected virtual void OnUpdate(TargetElement _left, TargetElement _right, float _mix)
	{
		rectTransform.localPosition = _left.Ease(_left.GetPosition(canvasRectT), _right.GetPosition(canvasRectT), _mix);
	}
}
