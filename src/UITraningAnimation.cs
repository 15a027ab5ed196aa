using System.Collections;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Обучающие анимации: имя состояния аниматора окна.
/// </summary>
public enum TraningAnimationEnum
{
	sowFields,
}

/// <summary>
/// Окно обучающей анимации. Кнопка OK закрывает его; если пропускать нельзя, она появляется после
/// первого полного просмотра анимации (запоминается в PlayerPrefs).
/// </summary>
public class UITraningAnimation : WindowBase
{
	public Button OkButton;

	[SerializeField]
	private Animator animator;

	[SerializeField, Tooltip("Длительность анимации, сек")]
	private float duration = 5f;

	protected override void Awake()
	{
		base.Awake();
		OkButton.onClick.AddListener(Close);
	}

	public void PlayAnim(TraningAnimationEnum _type, bool _canSkip)
	{
		Open();
		animator.Play(_type.ToString());
		var key = "anim_" + _type;
		OkButton.gameObject.SetActive(_canSkip || PlayerPrefs.HasKey(key));
		StopAllCoroutines();
		StartCoroutine(Watch(key));
	}

	private IEnumerator Watch(string _key)
	{
		yield return new WaitForSeconds(duration);
		PlayerPrefs.SetInt(_key, 1);
		OkButton.gameObject.SetActive(true);
	}
}
