/*
 * Fills a language picker from I2 Localization's language list and handles the pick. SetButtons
 * runs on every enabling and again after a switch, so the colors and level numbers stay current. A
 * switch changes I2's current language, relocalizes all texts, asks StartManager for the level and
 * redraws the buttons; every pick then closes the menu through ButtonManager.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// One button per language of the sheet, showing the level reached in it; choosing one switches
/// the language and reloads the texts and the level.
/// </summary>
public class LanguageMenu : MonoBehaviour
{
    public ButtonManager buttonManager_script;
    public StartManager startManager_script;

    public LanguageBtn languageBtn_prefab;
    public Transform languageBtn_parent;

    public Color btnColor_normal;
    public Color btnColor_selected;

    private List<LanguageBtn> languageBtn_list = new List<LanguageBtn>();

    //####################
    private string categoryName = "UISheet/Language_Name_";
    private string savePrefTerm = "UISheet/Language";

    private void OnEnable()
    {
        SetButtons();
    }

    private void SetButtons()
    {
        List<string> languages = LocalizationManager.GetAllLanguages();
        for (int i = 0; i < languages.Count; i++)
        {
            // Buttons from earlier openings are reused; a copy is made only when i reaches the
            // list's count.
            if (i == languageBtn_list.Count)
            {
                languageBtn_list.Add(Instantiate(languageBtn_prefab, languageBtn_parent));
            }

            string language = languages[i];
            string editedName = (categoryName + language).FromTerm();
            // overrideLanguage reads the name term in that language itself, giving its native
            // name.
            string nativeName = LocalizationManager.GetTranslation(categoryName + language, overrideLanguage: language);
            Color btnColor = language == LocalizationManager.CurrentLanguage ? btnColor_selected : btnColor_normal;

            LanguageBtn languageBtn = languageBtn_list[i];
            languageBtn.SetData(language, LevelNum_last(language).ToString(), btnColor, this, editedName, nativeName);
            languageBtn.languageText.text = editedName;
            languageBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// StartManager keeps levelNum_last under each language's own save prefix (I2Helper.SavePrefTerm:
    /// the language's "UISheet/Language" text, "empty" for none).
    /// </summary>
    private int LevelNum_last(string language)
    {
        string prefix = LocalizationManager.GetTranslation(savePrefTerm, overrideLanguage: language);
        if (prefix == null || prefix == "empty")
        {
            prefix = "";
        }
        // A language never played reports level 1.
        return PlayerPrefs.GetInt(prefix + "levelNum_last", 1);
    }

    public void SelectLanguage(string languageName)
    {
        // Picking the current language skips the reload and only closes the menu.
        if (languageName != LocalizationManager.CurrentLanguage)
        {
            LocalizationManager.CurrentLanguage = languageName;
            LocalizationManager.LocalizeAll(true);
            startManager_script.SetLevel();
            // Redrawing moves the selected color to the new language.
            SetButtons();
        }

        buttonManager_script.BackMenu();
    }
}
