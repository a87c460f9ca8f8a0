// Stand-in for the I2 Localization package: terms read from Resources/I2Languages.csv (Key, then one
// column per language), the current language kept in PlayerPrefs, right-to-left text fixing, localized
// strings, the Localize component and parameter managers. The sheet server can't be had: an import
// re-reads the csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public static class LocalizationManager
    {
        /// <summary>PlayerPrefs key of the chosen language.</summary>
        const string LanguagePrefsKey = "I2 Language";

        static readonly string[] rtlLanguages = { "Persian", "Farsi", "Arabic", "Hebrew", "Urdu" };
        static List<string> languages;
        static Dictionary<string, string[]> terms;

        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        public static event Action OnLocalizeEvent;

        /// <summary>(Re)reads the sheet.</summary>
        internal static void LoadSheet()
        {
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
            if (!File.Exists(path))
                return;
            List<List<string>> rows = ParseCsv(File.ReadAllText(path, Encoding.UTF8));
            if (rows.Count == 0)
                return;
            for (int i = 1; i < rows[0].Count; i++)
                languages.Add(rows[0][i].Trim());
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || row[0] == "")
                    continue;
                var values = new string[languages.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = i + 1 < row.Count ? row[i + 1] : "";
                terms[row[0]] = values;
            }
        }

        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        field.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                    field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }

        static void EnsureLoaded()
        {
            if (terms == null)
                LoadSheet();
        }

        public static List<string> GetAllLanguages()
        {
            EnsureLoaded();
            return new List<string>(languages);
        }

        /// <summary>The saved choice, else the sheet's first language.</summary>
        public static string CurrentLanguage
        {
            get
            {
                EnsureLoaded();
                string saved = PlayerPrefs.GetString(LanguagePrefsKey, "");
                if (languages.Contains(saved))
                    return saved;
                return languages.Count > 0 ? languages[0] : "";
            }
            set
            {
                EnsureLoaded();
                if (!languages.Contains(value) || value == CurrentLanguage)
                    return;
                PlayerPrefs.SetString(LanguagePrefsKey, value);
                LocalizeAll(true);
            }
        }

        public static bool IsRight2Left => Array.IndexOf(rtlLanguages, CurrentLanguage) >= 0;

        /// <summary>
        /// The term's raw text in the current language (or overrideLanguage), null when the sheet has
        /// no such term.
        /// </summary>
        public static string GetTranslation(string Term, string overrideLanguage = null)
        {
            EnsureLoaded();
            int index = languages.IndexOf(overrideLanguage ?? CurrentLanguage);
            if (Term == null || index < 0 || !terms.TryGetValue(Term, out string[] values))
                return null;
            return values[index];
        }

        static bool IsRtlLetter(char c) =>
            !char.IsDigit(c) && (c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF');

        static bool IsLtrRunChar(char c) => char.IsLetterOrDigit(c) && !IsRtlLetter(c);

        /// <summary>
        /// In a right-to-left language a text holding right-to-left letters is reversed for display;
        /// runs of digits and Latin letters keep their order, brackets are mirrored. Other texts are
        /// left as they are.
        /// </summary>
        public static string FixRTL_IfNeeded(string text, int maxCharacters = 0, bool ignoreNumber = false)
        {
            if (string.IsNullOrEmpty(text) || !IsRight2Left || !text.Any(IsRtlLetter))
                return text;
            var result = new StringBuilder(text.Length);
            for (int end = text.Length; end > 0;)
            {
                int start = end - 1;
                if (IsLtrRunChar(text[start]))
                {
                    while (start > 0 && IsLtrRunChar(text[start - 1]))
                        start--;
                    result.Append(text, start, end - start);
                }
                else
                    result.Append(text[start] == '(' ? ')' : text[start] == ')' ? '(' : text[start]);
                end = start;
            }
            return result.ToString();
        }

        /// <summary>Replaces each {[NAME]} whose value a manager knows (the local one first).</summary>
        internal static string ApplyLocalizationParams(string translation, ILocalizationParamsManager local = null)
        {
            if (string.IsNullOrEmpty(translation) || !translation.Contains("{["))
                return translation;
            return Regex.Replace(translation, @"\{\[(.*?)\]\}", m =>
            {
                string value = local?.GetParameterValue(m.Groups[1].Value);
                foreach (var manager in ParamManagers)
                    value = value ?? manager.GetParameterValue(m.Groups[1].Value);
                return value ?? m.Value;
            });
        }

        public static void LocalizeAll(bool Force = false)
        {
            Localize.active.RemoveAll(localize => localize == null);
            foreach (var localize in Localize.active.ToArray())
                localize.OnLocalize(Force);
            OnLocalizeEvent?.Invoke();
        }
    }

    /// <summary>
    /// A term; as a string it is the term's text in the current language ("" when missing). JSON may
    /// give it as the term string.
    /// </summary>
    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;
        public bool mRTL_IgnoreArabicFix;

        public LocalizedString(string term)
        {
            mTerm = term;
            mRTL_IgnoreArabicFix = false;
        }

        public LocalizedString(LocalizedString str)
        {
            mTerm = str.mTerm;
            mRTL_IgnoreArabicFix = str.mRTL_IgnoreArabicFix;
        }

        public static implicit operator string(LocalizedString s) => s.ToString();

        public static implicit operator LocalizedString(string term) => new LocalizedString(term);

        public override string ToString()
        {
            string translation = LocalizationManager.ApplyLocalizationParams(LocalizationManager.GetTranslation(mTerm) ?? "");
            return mRTL_IgnoreArabicFix ? translation : LocalizationManager.FixRTL_IfNeeded(translation);
        }
    }

    /// <summary>
    /// Sets the text on its object to its term's translation (parameters applied, fixed for
    /// right-to-left) when enabled and on every LocalizeAll. An empty or missing term leaves the
    /// text as it is.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        internal static readonly List<Localize> active = new List<Localize>();

        public string Term;

        void OnEnable()
        {
            if (!active.Contains(this))
                active.Add(this);
            OnLocalize(true);
        }

        void OnDisable()
        {
            active.Remove(this);
        }

        internal void OnLocalize(bool Force = false)
        {
            string translation = LocalizationManager.GetTranslation(Term);
            if (translation == null)
                return;
            translation = LocalizationManager.ApplyLocalizationParams(translation, GetComponent<LocalizationParamsManager>());
            translation = LocalizationManager.FixRTL_IfNeeded(translation);
            var tmp = GetComponent<TextMeshProUGUI>();
            if (tmp != null)
                tmp.text = translation;
            var text = GetComponent<Text>();
            if (text != null)
                text.text = translation;
        }
    }

    /// <summary>Parameter values for the Localize component on the same object.</summary>
    public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
    {
        // Replaced, never changed in place, so a copied component never shares a change.
        Dictionary<string, string> _Params = new Dictionary<string, string>();

        public string GetParameterValue(string ParamName)
        {
            return _Params != null && _Params.TryGetValue(ParamName, out string value) ? value : null;
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            var copy = _Params == null ? new Dictionary<string, string>() : new Dictionary<string, string>(_Params);
            copy[ParamName] = ParamValue;
            _Params = copy;
            if (localize)
            {
                var localizeComponent = GetComponent<Localize>();
                if (localizeComponent != null)
                    localizeComponent.OnLocalize(true);
            }
        }
    }

    public class LanguageSourceData
    {
        /// <summary>Re-reads the csv (the sheet server can't be had) and relocalizes everything.</summary>
        public void Import_Google(bool ForceUpdate = false, bool justCheck = false)
        {
            LocalizationManager.LoadSheet();
            LocalizationManager.LocalizeAll(true);
        }
    }

    public class LanguageSourceAsset : ScriptableObject
    {
        public LanguageSourceData SourceData { get; } = new LanguageSourceData();
    }
}
