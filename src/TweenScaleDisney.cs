using UnityEngine;

/// <summary>
/// Squash and stretch: the object's scale goes round the points again and again until Stop.
/// </summary>
public class TweenScaleDisney : TweenScaleMulti
{
	public static new TweenScaleDisney Begin(GameObject _go, float _duration, Vector3 _from, params Vector3[] _points)
	{
		TweenScaleDisney comp = Begin<TweenScaleDisney>(_go, _duration, _from, _points);
		comp.style = Style.Loop;
		return comp;
	}

	/// <summary>
	/// Stops the object's bounce and puts its scale back where it started.
	/// </summary>
	public static void Stop(GameObject _go)
	{
		TweenScaleDisney comp = _go.GetComponent<TweenScaleDisney>();
		if (comp != null && comp.enabled)
		{
			comp.enabled = false;
			comp.transform.localScale = comp.from;
		}
	}
}
