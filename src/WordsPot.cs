using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The bonus words: every valid extra word of each language, and those found in the current level.
/// The found ones are saved like the level's found words, only for the last reached level.
/// </summary>
[Serializable]
public class WordsPot
{
    public List<LanguageWords> languageWords = new List<LanguageWords>();

    /// <summary>
    /// The current language's words, keyed the way the board spells them.
    /// </summary>
    [NonSerialized]
    public SerializableDictionaryStringBool words = new SerializableDictionaryStringBool();

    [NonSerialized]
    public List<string> foundedWords_Level = new List<string>();

    [NonSerialized]
    private string wordsLanguage;

    static string keyName_foundedWords => LevelHolder.SaveKey("Level_wordsPot");

    bool isLastLevel => Level.Instance.levelNumber == LevelHolder.levelNum_last;

    /// <summary>
    /// Runs when a level's board is built. The word list is reloaded only when the language
    /// changed; the found list is restored when the last level is resumed, else it starts empty.
    /// </summary>
    public void Init()
    {
        if (wordsLanguage != LocalizationManager.CurrentLanguage)
        {
            wordsLanguage = LocalizationManager.CurrentLanguage;
            words.Clear();

            LanguageWords current = languageWords.Find(x => x.language == wordsLanguage);
            if (current != null)
            {
                foreach (string word in current.words)
                {
                    words[WordKey(word)] = true;
                }
            }
        }

        if (PlayerPrefs.HasKey(keyName_foundedWords) && isLastLevel)
        {
            foundedWords_Level = new List<string>(PlayerPrefsX.GetStringArray(keyName_foundedWords));
        }
        else
        {
            foundedWords_Level = new List<string>();
        }
    }

    public void AddWord(string word)
    {
        foundedWords_Level.Add(word);

        if (isLastLevel)
        {
            PlayerPrefsX.SetStringArray(keyName_foundedWords, foundedWords_Level.ToArray());
        }
    }

    public void ClearOnLevelEnd()
    {
        foundedWords_Level.Clear();

        if (PlayerPrefs.HasKey(keyName_foundedWords))
        {
            PlayerPrefs.DeleteKey(keyName_foundedWords);
        }
    }

    /// <summary>
    /// Same as Level's stack words: no zero-width non-joiners or spaces, and alef-madda folded into
    /// plain alef.
    /// </summary>
    static string WordKey(string word)
    {
        return word.Replace('\u200C', ' ').Replace(" ", "").Replace('آ', 'ا');
    }

    [Serializable]
    public class LanguageWords
    {
        public string language;
        public List<string> words = new List<string>();
    }
}
