// Stand-in for Smart Localization's LanguageManager: loads the game's language data, one JSON file per
// language code under Resources/Localization beside the game, and answers GetTextValue from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		Dictionary<string, string> texts = new Dictionary<string, string>();

		public void ChangeLanguage(string languageCode)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".json");
			if (!File.Exists(file)) { Debug.LogError("LanguageManager: no language data for " + languageCode); return; }
			texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
		}

		public string GetTextValue(string key)
		{
			string value;
			if (texts.TryGetValue(key, out value)) return value;
			Debug.LogWarning("LanguageManager: no text for key " + key);
			return null;
		}
	}
}
