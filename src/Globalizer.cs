using UnityEngine;
using System.Collections.Generic;

namespace Elrinex_CoopTheGoon.Localization
{
	/// <summary>
	/// Phrases of the chosen language, read from Resources/Localization/&lt;language&gt;.txt as key=value
	/// lines. The language is kept in PlayerPrefs; anything but Chinese counts as English.
	/// </summary>
	public static class Globalizer
	{
		public delegate void OnLocalizedDelegate();
		
		/// <summary>
		/// Called each time a language's phrases have been loaded.
		/// </summary>
		public static OnLocalizedDelegate OnLocalized;
		
		private const string LANGUAGE_KEY = "Language";
		
		private static Dictionary<string, string> mPhrases;
		private static SystemLanguage mLanguage;
		
		public static bool isReady { get { return mPhrases != null; } }
		
		public static SystemLanguage Language
		{
			get
			{
				if (!isReady)
				{
					Init();
				}
				return mLanguage;
			}
		}
		
		/// <summary>
		/// Loads the language stored in PlayerPrefs, English when none is stored.
		/// </summary>
		public static void Init()
		{
			LoadPhrases((SystemLanguage) PlayerPrefs.GetInt(LANGUAGE_KEY, (int) SystemLanguage.English));
		}
		
		public static void SetLanguage(SystemLanguage language)
		{
			PlayerPrefs.SetInt(LANGUAGE_KEY, (int) language);
			PlayerPrefs.Save();
			LoadPhrases(language);
		}
		
		public static string GetLocalizedPhrase(string key)
		{
			if (!isReady)
			{
				Init();
			}
			string phrase;
			return mPhrases.TryGetValue(key, out phrase) ? phrase : key;
		}
		
		private static void LoadPhrases(SystemLanguage language)
		{
			mLanguage = language == SystemLanguage.Chinese ? SystemLanguage.Chinese : SystemLanguage.English;
			mPhrases = new Dictionary<string, string>();
			
			TextAsset file = Resources.Load("Localization/" + mLanguage) as TextAsset;
			foreach (string line in file.text.Split('\n'))
			{
				// Only the first '=' splits, so values may hold '='; keys may hold spaces and dots.
				int split = line.IndexOf('=');
				if (split > 0)
				{
					mPhrases[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
				}
			}
			
			if (OnLocalized != null)
			{
				OnLocalized();
			}
		}
	}
}
