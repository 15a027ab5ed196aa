using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK
{
	/// <summary>
	/// Строки игры на текущем языке. Таблица лежит в Resources/Language (TextAsset, JSON):
	/// { "tag": { "English": "...", "Russian": "..." }, ... }; текст с {0}, {1}... заполняется аргументами Get.
	/// </summary>
	public static class Language
	{
		private static Dictionary<string, JsonObject> table;

		private static LanguageCode current = Application.systemLanguage == SystemLanguage.Russian ? LanguageCode.Russian : LanguageCode.English;

		/// <summary>
		/// Raised when the language changes; every enabled LanguageReciever listens.
		/// </summary>
		internal static event Action<LanguageCode> OnChanged;

		/// <summary>
		/// Setting another language rewrites every enabled LanguageReciever.
		/// </summary>
		public static LanguageCode CurrentLanguage
		{
			get { return current; }
			set
			{
				if (current == value)
					return;
				current = value;
				if (OnChanged != null)
					OnChanged(value);
			}
		}

		/// <summary>
		/// The text of a tag in the current language, formatted with the arguments when there are any.
		/// An unknown tag comes back as it is.
		/// </summary>
		public static string Get(string _tag, params string[] _args)
		{
			string text = Get(current, _tag);
			return _args != null && _args.Length > 0 ? string.Format(text, _args) : text;
		}

		internal static string Get(LanguageCode _code, string _tag)
		{
			if (table == null)
				Load();
			JsonObject row;
			object text;
			if (_tag != null && table.TryGetValue(_tag, out row) && row.TryGetValue(_code.ToString(), out text))
				return (string)text;
			return _tag;
		}

		private static void Load()
		{
			table = new Dictionary<string, JsonObject>();
			TextAsset asset = Resources.Load<TextAsset>("Language");
			JsonObject rows = asset != null ? JsonObject.FromJson(asset.text) : null;
			if (rows == null)
			{
				Debug.LogError("Language: no string table in Resources/Language");
				return;
			}
			foreach (KeyValuePair<string, object> row in rows)
				table[row.Key] = (JsonObject)row.Value;
		}
	}
}
