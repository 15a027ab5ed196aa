using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Надпись с количеством ресурса: изменение "пульсирует" надпись (раздувает и возвращает цвет).
/// </summary>
public partial class ResourceIndicator : MonoBehaviour
{
	public Text label;

	private Color normalColor;

	protected Color GoodColor
	{
		get { return GUIItem.GoodColor; }
	}

	private void Awake()
	{
		normalColor = label.color;
	}

	protected virtual void SetValue(int _value)
	{
		label.text = _value.ToString();
	}

	public virtual void Pulse()
	{
		Pulse(1.2f, 0.2f);
	}

	/// <summary>
	/// The bigger pulse that ends a run of changes.
	/// </summary>
	public virtual void FinalPulse()
	{
		FinalPulse(0.5f);
	}

	public void FinalPulse(float _duration)
	{
		Pulse(1.4f, _duration);
	}

	/// <summary>
	/// Swells the label to _scale and shrinks it back over _duration while its tint fades to the normal colour.
	/// </summary>
	private void Pulse(float _scale, float _duration)
	{
		label.transform.localScale = Vector3.one * _scale;
		TweenScale.Begin(label.gameObject, _duration, Vector3.one);
		TweenColor.Begin(label.gameObject, _duration, normalColor).onFinished.Add(new EventDelegate(ColorTweenerOnFinished));
	}

	/// <summary>
	/// The pulse is over: the label is back in its normal colour.
	/// </summary>
	public virtual void ColorTweenerOnFinished()
	{
		label.color = normalColor;
	}
}
