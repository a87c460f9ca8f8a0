/*
 * Holds one language choice in the language menu. SetData names the object, shows the level text,
 * colours the image, and stores the menu and the edited name. A click calls back into the stored
 * LanguageMenu, so SetData must run before the button is used.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LanguageBtn : MonoBehaviour
{
    LanguageMenu languageMenu_script;

    public RTLTextMeshPro languageText;
    public RTLTextMeshPro levelText;

    [HideInInspector]
    public string languageName_string;
    [HideInInspector]
    public string editedLanguageName;

    public Image buttonImage;

    //####################
    string categoryName = "UISheet/Language_Name_";




    public void SetData(string languageName , string levelNum , Color btnColor , LanguageMenu targetScript, string editeName , string nativeName)
    {
        name = "btn - " + languageName;

        languageName_string = languageName;

        levelText.text = levelNum;

        ChangeColor(btnColor);


        languageMenu_script = targetScript;

        editedLanguageName = editeName;
    }





    public void ChangeColor(Color btnColor)
    {
        buttonImage.color = btnColor;
    }



    public void Button_SelectLanguage()
    {
        languageMenu_script.SelectLanguage(languageName_string);
    }

    


}
