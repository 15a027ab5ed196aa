using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Полоса со счётчиком: показывает целое значение из максимума, например 3/10.
/// </summary>
public class UIValueSlider : MonoBehaviour
{
	public Slider Slider;
	public Text Count;

	protected int maxValue;
	private int value;

	/// <summary>
	/// Shows _value of _max; with _animate (and the slider on) the value runs up or down to it over 0.5 s.
	/// </summary>
	public void Set(int _value, int _max, bool _animate)
	{
		maxValue = _max;
		StopAllCoroutines();
		if (_animate && isActiveAndEnabled)
		{
			StartCoroutine(Animate(value, _value));
		}
		else
		{
			value = _value;
			SetValue(_value);
		}
	}

	private IEnumerator Animate(int _from, int _to)
	{
		for (var t = 0f; t < 1f; t += Time.deltaTime * 2f)
		{
			SetValue((int)Mathf.Lerp(_from, _to, t));
			yield return null;
		}
		value = _to;
		SetValue(_to);
	}

	protected virtual void SetValue(int _value)
	{
		Slider.Value = (float)_value / maxValue;
		Count.text = _value + "/" + maxValue;
	}
}
