/*
 * Writes the localized string for _tag into a Text on this object, or else into the first Text
 * among its children. This happens on enable, on a language change, and whenever the tag or data
 * is set. With data, the text is Language.Get(tag, data); otherwise it is Localize, or
 * CapitalLocalize when capital is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    public class UILocale : LanguageReciever
    {
        [SerializeField, LocaleTag]
        private string _tag;

        [SerializeField]
		private bool capital;

		[SerializeField]
		private string[] data;

        private Text _text;
        

        public string LocaleTag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                reWrite();
            }
        }

        public override void ChangedLanguage(LanguageCode language)
        {
            reWrite();
        }

        void reWrite()
        {
            // An empty tag leaves the text untouched.
            if (string.IsNullOrEmpty(_tag))
                return;
            // The Text lookup is cached after the first success.
            if (_text == null)
                _text = GetComponent<Text>();
            if (_text == null)
            {
                var tl = GetComponentsInChildren<Text>();
                if (tl != null && tl.Length > 0)
                    _text = tl[0];
            }
			if (_text != null) 
			{
				// An empty data array is treated the same as no data.
				if (data != null && data.Length > 0)
					_text.text = Language.Get (_tag, data);
				else
					_text.text = capital? _tag.CapitalLocalize (): _tag.Localize ();	
			}
        }

		public void Localize(string pTag, params string[] data)
		{
			_tag = pTag;
			this.data = data;
            reWrite();
		}

		public void UpdateData(params string[] data)
		{
			this.data = data;
			reWrite();
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            reWrite();
        }
    }
}
