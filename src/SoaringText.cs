using System.Collections;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Надпись посреди экрана, что всплывает и тает: с какого уровня откроется то, что игрок попробовал открыть,
/// или когда вернутся кликеры.
/// </summary>
public class SoaringText : MonoBehaviour
{
	public static SoaringText instance;

	[SerializeField]
	private Text label;

	[Tooltip("Теги надписей; {0} - уровень")]
	[SerializeField]
	private StringLocale[] messages = new StringLocale[0];

	[SerializeField]
	private float duration = 2f;

	[Tooltip("На сколько надпись поднимется за время показа")]
	[SerializeField]
	private float height = 100f;

	void Awake()
	{
		instance = this;
		label.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows message _message for level _level; a new call starts over.
	/// </summary>
	public void Init(int _level, int _message = 0)
	{
		Init(_level.ToString(), _message);
	}

	/// <summary>
	/// Shows message _message with _value in it, such as a time; a new call starts over.
	/// </summary>
	public void Init(string _value, int _message)
	{
		label.text = Language.Get(messages[_message].Tag, _value);
		StopAllCoroutines();
		StartCoroutine(Soar());
	}

	IEnumerator Soar()
	{
		label.gameObject.SetActive(true);
		Color color = label.color;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			label.rectTransform.anchoredPosition = new Vector2(0f, height * time / duration);
			color.a = 1f - time / duration;
			label.color = color;
			yield return null;
		}
		label.gameObject.SetActive(false);
	}
}
