/*
 * Maps a SystemLanguage to a two-letter ISO 639-1 code for nine languages.
 */
using UnityEngine;

public static class LocaleHelper
{
	public static string TwoLetterISOCodeFromSystemLanguage(SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.French: return "fr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Portuguese: return "pt";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.Japanese: return "ja";
			case SystemLanguage.Korean: return "ko";
			case SystemLanguage.Chinese: return "zh";
			// Every other language, Unknown included, falls back to "en", so Dutch gives "en".
			default: return "en";
		}
	}
}
