using UnityEngine;

/// <summary>
/// Component that is told when the language changes, while it is enabled.
/// </summary>
public abstract class LanguageReciever : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		Mimenia.SDK.Language.OnChanged += ChangedLanguage;
	}

	protected virtual void OnDisable()
	{
		Mimenia.SDK.Language.OnChanged -= ChangedLanguage;
	}

	public abstract void ChangedLanguage(LanguageCode _language);
}
