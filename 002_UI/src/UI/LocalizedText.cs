using System;
using Core;
using UnityEngine;

namespace UI
{
	/// <summary>The languages of the texts; 0 in the settings means none chosen yet.</summary>
	public enum ELanguage
	{
		English = 1,
		Russian = 2,
	}

	/// <summary>One text of a TextLocalizer table.</summary>
	[Serializable]
	public class LocalizedTextData
	{
		public string m_key;
		public string m_value;
	}

	/// <summary>
	/// Texts in the language stored in the settings (English until one is chosen).
	/// </summary>
	public static class LocalizedText
	{
		public static ELanguage Language
		{
			get
			{
				byte language = GameSettings.SettingsDataStorage.m_language;
				return language == 0 ? ELanguage.English : (ELanguage)language;
			}
		}

		public static void SelectLanguage(ELanguage language)
		{
			GameSettings.SaveSetting(data => { data.m_language = (byte)language; return data; });
		}

		/// <summary>The text of key, or the key itself when the table has no text for it.</summary>
		public static string GetText(string key)
		{
			string text = TextLocalizer.Instance.GetText(key);
			return string.IsNullOrEmpty(text) ? key : text;
		}
	}
}

namespace UIViewParts.ScrollRectImpl
{
	/// <summary>The view shown while its language is the chosen one.</summary>
	[Serializable]
	public class LanguageContentView
	{
		public UI.ELanguage m_eName;
		public Transform m_view;
	}
}
