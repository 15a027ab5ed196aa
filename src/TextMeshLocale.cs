/*
 * Writes the localized string for _tag into a TextMesh on this object, or else into the first
 * TextMesh among its children. This happens on enable, on a language change, or when Localize or
 * UpdateData is called. When data is set, the localized string serves as a string.Format pattern.
 */
using Mimenia.SDK;
using UnityEngine;

public class TextMeshLocale : LanguageReciever
{
	[SerializeField]
	private string _tag;
	[SerializeField]
	private object[] data;

	private TextMesh _text;

	public string LocaleTag { get { return _tag; } }

	public override void ChangedLanguage (LanguageCode language)
	{
		reWrite ();
	}

	void reWrite()
	{
		if (string.IsNullOrEmpty (_tag))
			return;
		if (_text == null)
			_text = GetComponent<TextMesh> ();
		if (_text == null)
		{
			var tl = GetComponentsInChildren<TextMesh>();
			if (tl != null && tl.Length > 0)
				_text = tl[0];
		}
		if (_text != null)
		{
			// Any non-null data, even an empty array, goes through Format; a pattern "{0} gold"
			// with 5 gives "5 gold".
			if (data != null)
				_text.text = string.Format (Language.Get (_tag), data);
			else
				_text.text = Language.Get (_tag);
		}
	}

	public void Localize(string pTag, params object[] data)
	{
		_tag = pTag;
		this.data = data;
		reWrite();
	}

	public void UpdateData(params object[] data)
	{
		this.data = data;
		reWrite();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		reWrite ();
	}
}
