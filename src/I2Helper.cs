/*
 * Static helpers over the localization library: a save-key prefix from the language term, an RTL
 * flag from a yes/no term, and conversions for terms and RTL text.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;


using UnityEngine;
using UnityEngine.UI;



public static class I2Helper
{
	public static string SavePrefTerm {
		get {
			var language = (LocalizedString)"UISheet/Language";
			// A language value of "empty" yields no prefix, so save keys then have no language
			// part.
			if (((string)language) == "empty") {
				return "";
			} else {
				return language;
			}
		}
	}




	public static bool IsRTL {
		get {
			 return ((LocalizedString)"UISheet/RTL").ToString().ToLower() == "yes";
		}
	}

	public static string FromTerm(this string term, bool ignoreArabicFix=false) {
		var localized = (LocalizedString)term;
		localized.mRTL_IgnoreArabicFix = ignoreArabicFix;
		return localized;
	}

	public static string Localize(string text)
    {
		const bool ignoreRTL = false;
		return I2.Loc.LocalizationManager.FixRTL_IfNeeded(text, 0, ignoreRTL);
	}
}
