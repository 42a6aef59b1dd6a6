// Working replacement for the SmartLocalization library (not to be had from any registry here), written from the
// scripts' calls: one file a language, Languages/<code>.txt beside the program, of key=value lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Languages");
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		public string LoadedLanguage { get; private set; }

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return Directory.GetFiles(folder, "*.txt").OrderBy(f => f)
				.Select(f => new SmartCultureInfo { languageCode = Path.GetFileNameWithoutExtension(f) }).ToList();
		}

		public SmartCultureInfo GetSupportedSystemLanguage()
		{
			return GetSupportedLanguages().FirstOrDefault(l => l.languageCode == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
		}

		// An unsupported code changes nothing.
		public void ChangeLanguage(string languageCode)
		{
			var file = Path.Combine(folder, languageCode + ".txt");
			if (!GetSupportedLanguages().Any(l => l.languageCode == languageCode))
				return;
			texts = File.ReadLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
			LoadedLanguage = languageCode;
		}

		public void ChangeLanguage(SmartCultureInfo language) { ChangeLanguage(language.languageCode); }

		public string GetTextValue(string key) { return texts.ContainsKey(key) ? texts[key] : null; }
	}
}
