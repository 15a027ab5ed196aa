using UnityEngine;

/// <summary>
/// Tweens transform.localScale from `from` through each of the points in turn, every step taking an equal share
/// of the duration.
/// </summary>
public class TweenScaleMulti : UITweener
{
	public Vector3 from = Vector3.one;

	public Vector3[] points = new Vector3[0];

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		if (points.Length == 0)
		{
			transform.localScale = from;
			return;
		}
		float step = _factor * points.Length;
		int index = Mathf.Min(Mathf.FloorToInt(step), points.Length - 1);
		Vector3 start = index == 0 ? from : points[index - 1];
		transform.localScale = Vector3.Lerp(start, points[index], step - index);
	}

	/// <summary>
	/// Starts the object's scale tween at _from through the points; onFinished is cleared.
	/// </summary>
	public static TweenScaleMulti Begin(GameObject _go, float _duration, Vector3 _from, params Vector3[] _points)
	{
		return Begin<TweenScaleMulti>(_go, _duration, _from, _points);
	}

	protected static T Begin<T>(GameObject _go, float _duration, Vector3 _from, Vector3[] _points) where T : TweenScaleMulti
	{
		T comp = Begin<T>(_go, _duration);
		comp.from = _from;
		comp.points = _points;
		comp.Sample(0f, false);
		return comp;
	}
}
