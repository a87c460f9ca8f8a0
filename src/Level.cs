/*
 * Loads one level's word lists, title, sentences and optional picture from localized sheet terms
 * into a shared Level object that is created on first use. LoadLevelData reads the raw and shaped
 * word terms, clears saved progress when the newest level's words have changed, then splits and
 * deduplicates both lists and pulls ampersand-delimited sentences from the subject term. It ends
 * by building a new FoundedWordsArray from this object, so every list is filled before that step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;
using static UpdateSheet_RemoteConfigData;

public class Level
{
    public bool sentenceType;
    public int levelNumber = 1;
    public string levelName = "";
    public List<string> sentences = new();

    [SerializeField]
    private List<Sprite> dailySprites = new();

    public List<string> stackWords = new();
    public List<string> mainWords = new();
    public Sprite dailyPic;
    [System.NonSerialized]
    public LevelType levelType;

    public FoundedWordsArray foundedWords;
    private static Level instance;

    private UpdateSheet_RemoteConfigData updateRemote => UpdateSheet_RemoteConfigData.Instance;

    private static string keyName_MainWords(LevelType levelType)
    {
        return I2Helper.SavePrefTerm + LevelsSheetManager.getSheetData(levelType).level_MainWordsKey;
    }
    public string language => (string)(LocalizedString)"UISheet/Language";
 


    /// <summary>
    /// Created on first access with default field values, and nothing else here assigns instance.
    /// </summary>
    public static Level Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Level();
            }

            return instance;
        }
    }

    public void LoadLevelData(int index,LevelType levelType)
    {
        this.levelType=levelType;

        // Sprites load only while the list is empty, so after a language change the previous
        // language's pictures stay in use.
        if (dailySprites.Count <= 0)
        {
            dailySprites = Resources.LoadAll<Sprite>(LocalizationManager.CurrentLanguage + "_LevelsPics").ToList();
        }

        string rawWordsText = (LevelsSheetManager.getSheetData(levelType).levelsSheetPath + index).FromTerm(true);

        if (index ==LevelHolder.levelNum_last )
        {
            if (PlayerPrefs.HasKey(keyName_MainWords(levelType)) && PlayerPrefs.GetString(keyName_MainWords(levelType)) !=  rawWordsText)
            {
                TopBoardController.ClearPrefs();
                FoundedWordsArray.ClearPrefs();
                WordObjectArray.ClearPrefs();
            }

           
        }

        if (index ==LevelHolder.levelNum_last )
        {
            PlayerPrefs.SetString(keyName_MainWords(levelType), rawWordsText);
        }




        stackWords.Clear();
        // ZWNJ becomes a space, then all spaces are dropped and 'آ' maps to 'ا', so "a b,c" yields
        // ["ab", "c"].
        stackWords.AddRange(rawWordsText.Replace('\u200C', ' ').Replace(" ", "")
            .Replace('آ', 'ا').Split(','));
        var shapedWordsText = (LevelsSheetManager.getSheetData(levelType).levelsSheetPath + index).FromTerm(false);
        mainWords.Clear();
        mainWords.AddRange(
            shapedWordsText.Replace('\u200C', ' ').Replace("  ", " ").Split(','));
        
        if (I2Helper.IsRTL)
        {
            mainWords.Reverse();
        }

        // Distinct keeps the first occurrence of each word, and mainWords is reversed first, so
        // the two lists can differ in length and order.
        mainWords = mainWords.Distinct().ToList();
        stackWords = stackWords.Distinct().ToList();
        var subjectText = (LevelsSheetManager.getSheetData(levelType).subjectsSheetPath + index).FromTerm(false);

        // Lookarounds leave the ampersands unconsumed, so "&A&B&" yields "A" and "B".
        var matches = new Regex(@"(?<=\&)(.*?)(?=\&)").Matches(subjectText);
        sentenceType = false;
        sentences.Clear();
        if (matches.Count > 0)
        {
            // With a single match the title is set and sentences stays empty.
            this.levelName = LocalizationManager.IsRight2Left ? matches[0].Value : matches[matches.Count - 1].Value;


            sentenceType = true;
            if (LocalizationManager.IsRight2Left)
            {
                for (int i = 1; i < matches.Count; i++)
                {
                    sentences.Add(matches[i].Value);
                }
            }
            else
            {
                for (int i = 0; i < matches.Count - 1; i++)
                {
                    sentences.Add(matches[i].Value);
                }
            }


            if (LocalizationManager.IsRight2Left)
            {
                sentences.Reverse();
            }
        }
        else
        {
            this.levelName = subjectText;
        }

        if (levelType == LevelType.DailyOnePic)
        {
            // The picture term must parse as an in-range index into dailySprites, otherwise this
            // throws.
            dailyPic = dailySprites[
                int.Parse((LevelsSheetManager.getSheetData(levelType).picsURLSheetPath + index).FromTerm(false))];
        }
        else
        {
            dailyPic = null;
        }

        this.levelNumber = index;
        this.foundedWords = new FoundedWordsArray(this);
    }
}
