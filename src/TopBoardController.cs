/*
 * Builds the board above the letter stack that shows the level's hidden words. It rebuilds the
 * board whenever the create-stack-board event is raised and reveals a letter when the top-board
 * guide event arrives. In sentence levels each '#' in a sentence becomes a blank word cell placed
 * between text fragments, with one row per sentence. Otherwise the words are sorted by length and
 * wrapped into centred rows of equal-sized cells. Revealed-letter flags are flattened word by word
 * and letter by letter into a PlayerPrefs bool array, kept only for the last level, and restored
 * in the same order after each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TopBoardController : MonoBehaviour {
    FoundedWordsArray foundedWords{
        get{ return normalLevelsHolder.currentLevel.foundedWords;}
    }

    public bool isLastLevel{get{return normalLevelsHolder.currentLevel.levelNumber == LevelHolder.levelNum_last;}}

    public TopWordController TopWordPrefab;
    public TopSentenceController TopSentencePrefab;
    private List<string> words, mainWords;
    List<TopWordController> TopWords = new List<TopWordController>();

    List<TopWord> topWords = new List<TopWord>();

    Vector3 startGap = new Vector3(0, 0, 0);

    /// <summary>
    /// Bounds for the word-mode cell size; OnCreateStackBoard replaces them from remote config
    /// before they are used.
    /// </summary>
    int minw = 40, maxw = 80;

    List<TopSentenceController> sentences = new List<TopSentenceController>();

    public LevelHolder normalLevelsHolder;
    public RectTransform rectTransform;

    public GameEvent showWordsEvent;

    public RectTransform wordsHolderRectTransform;

    public ContentSizeFitter contentSizeFitter;

    public GameEvent topBoardGuideDataEvent;

    public GameEvent CreateStackBoardEvent, TopBoardGuideUsedEvent;

    /// <summary>
    /// Non-normal level types append their type name, so each type keeps its own saved guides.
    /// </summary>
    static string keyName_topGuides {
        get{
            string t="";
            if(LevelHolder.levelType!=LevelType.normal){
                t= "_"+LevelHolder.levelType.ToString();
            }

            return I2Helper.SavePrefTerm + "Level_TopBoard_guides"+t;
        }
    }

    public static void ClearPrefs(){
        if(PlayerPrefs.HasKey(keyName_topGuides)) PlayerPrefs.DeleteKey(keyName_topGuides);
    }

    private void OnEnable()
    {
        showWordsEvent.RegisterListener(OnShowWords);
        topBoardGuideDataEvent.RegisterListener(OnTopGuide);
        CreateStackBoardEvent.RegisterListener(OnCreateStackBoard);
    }

    private void OnDisable()
    {
        showWordsEvent.UnRegisterListener(OnShowWords);
        topBoardGuideDataEvent.UnRegisterListener(OnTopGuide);
        CreateStackBoardEvent.UnRegisterListener(OnCreateStackBoard);

    }

    void OnTopGuide(params object[] parameters){
        // Walks the visible words in order and reveals one letter of the first matching top word
        // that still has a hidden letter; the break stops after that single reveal.
        foreach (VisibleWord visibleWord in parameters[0] as List<VisibleWord>)
        {
            var wordIndex = TopWords.FindIndex(x => x.mainWord == visibleWord.wordObject.stackWord);
            if (wordIndex>=0)
            {
                // Right-to-left languages reveal the lowest unrevealed index, and other languages
                // reveal the highest.
                var letterIndex = LocalizationManager.IsRight2Left ? 
                    TopWords[wordIndex].letters.FindIndex(x => !x.TopGuide):
                    TopWords[wordIndex].letters.FindLastIndex(x => !x.TopGuide);
                if (letterIndex >= 0)
                {
                    TopWords[wordIndex].letters[letterIndex].TopGuide = true;
                    AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_hintEffect);
                    TopBoardGuideUsedEvent.Raise();
                    break;
                }
            }
        }
        
        // Flattened in the same word-then-letter order that OnCreateStackBoard uses to restore
        // them; the flags are saved even when nothing was revealed.
        var guides = new List<bool>();
        foreach (var w in TopWords)
        {
            foreach (var l in w.letters)
            {
                guides.Add(l.TopGuide);
            }
        }
        if(isLastLevel)
        PlayerPrefsX.SetBoolArray(keyName_topGuides, guides.ToArray());
    }

    void OnCreateStackBoard(params object[] parameters)
    {
        
        maxw = gameplayRemoteData.data.topBoardMaxCellSize_default;
        minw = gameplayRemoteData.data.topBoardMinCellSize_default;

        // Levels up to maxEarlyLevelNumber use the separate early-level bounds.
        if (normalLevelsHolder.currentLevel.levelNumber <= gameplayRemoteData.data.maxEarlyLevelNumber)
        {
            maxw = gameplayRemoteData.data.topBoardMaxCellSize_earlyLevels;
            minw = gameplayRemoteData.data.topBoardMinCellSize_earlyLevels;
        }

        var targetRect = rectTransform.rect;
        // Widens the board to the canvas width; both layouts below read this width as screenWidth.
        targetRect.width = mainCanvas.GetComponent<RectTransform>().rect.width;
        rectTransform.sizeDelta = targetRect.size;
        List<bool> guides = new List<bool>();
        if(isLastLevel && PlayerPrefs.HasKey(keyName_topGuides))
            guides = PlayerPrefsX.GetBoolArray(keyName_topGuides).ToList();
        foreach (TopWordController topWordController in TopWords)
        {
            topWordController.gameObject.SetActive(false);
        }
        TopWords.Clear();
        foreach (TopSentenceController sentenceController in sentences)
        {
            sentenceController.gameObject.SetActive(false);
        }

        sentences.Clear();
        // stackWords and mainWords are used as parallel lists, so index i of one pairs with index
        // i of the other.
        words = normalLevelsHolder.currentLevel.stackWords.ToList();
        mainWords = normalLevelsHolder.currentLevel.mainWords.ToList();

        if (normalLevelsHolder.currentLevel.sentenceType)
        {
            int rangeIndex = 0;
            int tempw = 0;
            int minTempw = 300;
            float fontSize = 0;
            screenWidth = (int)rectTransform.rect.width;
            // This first pass only measures. For each sentence the row height shrinks from 150 in
            // steps of 5 until the text plus the estimated blank widths fit the board, or until it
            // reaches 20. The smallest height and its font size are kept so every sentence shares
            // one size: if one sentence fits at 120 and another at 95, all of them use 95.
            for (int i = 0; i < normalLevelsHolder.currentLevel.sentences.Count; i++)
            {
                string nextSentence = normalLevelsHolder.currentLevel.sentences[i];
                string modifiedSentence = nextSentence.Replace("#", "");
                MatchCollection blanks = new Regex("#").Matches(nextSentence);

                // Blanks take stackWords in order, so sentence i gets the words that follow those
                // used by earlier sentences.
                var wordsRange = words.GetRange(rangeIndex, blanks.Count);
                rangeIndex += blanks.Count;

                TopSentenceController sentenceController = TopSentencePrefab.Create(transform, new Vector2(0, 0),
                    modifiedSentence, screenWidth);
                tempw = 150;
                for (; tempw > 20; tempw -= 5)
                {
                    sentenceController.updateRectHeight(tempw);
                    if (sentenceController.getAllPartsWidth(wordsRange) <= screenWidth)
                    {
                        break;
                    }
                }

                if (tempw < minTempw)
                {
                    minTempw = tempw;
                    fontSize = sentenceController.fontSize;
                }

                sentenceController.gameObject.SetActive(false);
            }

            rangeIndex = 0;
            Vector3 startPosition = new Vector2(0, 0);
            Vector3 prefixPartPosition = new Vector2(0, 0);
            int lastTopWordsCounter = 0;
            int lastSentencesCounter = 0;
            for (int i = 0; i < normalLevelsHolder.currentLevel.sentences.Count; i++)
            {
                string nextSentence = normalLevelsHolder.currentLevel.sentences[i];
                MatchCollection blanks = new Regex("#").Matches(nextSentence);

                var hiddenWords = words.GetRange(rangeIndex, blanks.Count);
                var mainWordRange = mainWords.GetRange(rangeIndex, blanks.Count);
                rangeIndex += blanks.Count;
                
                // In right-to-left languages this sentence's words are reversed before they are
                // matched to the blanks by position.
                if (LocalizationManager.IsRight2Left)
                {
                    hiddenWords.Reverse();
                    mainWordRange.Reverse();
                }
                

                string constantPart = "";
                float beforeLeftGap;
                 {
                    int x = 0;
                    int hidIndex = 0;
                    // Scans the characters and gathers text until a '#'. The gathered text becomes
                    // a fixed-size fragment and the blank becomes a word cell, and each advances
                    // prefixPartPosition.x by its width.
                    for (; x < nextSentence.Length; x++)
                    {
                        if (nextSentence[x] != '#')
                        {
                            constantPart += nextSentence[x];
                        }
                        else
                        {
                            if (constantPart.Length > 0)
                            {
                                var sentencePart = TopSentencePrefab.Create(transform, prefixPartPosition, constantPart, screenWidth,
                                    fontSize);
                                prefixPartPosition.x += sentencePart.width;
                                sentences.Add(sentencePart);
                            }

                            startPosition.x = prefixPartPosition.x;
                            // Blank cells get 80 percent of the row height as their size and are
                            // lowered by half the difference; with minTempw 100 the size is 80 and
                            // the offset is 10. The last argument below tells whether the hidden
                            // word is already in foundedWords.
                            startPosition.y = prefixPartPosition.y - (minTempw - minTempw * 0.8f) / 2;
                            var blankWord = TopWordPrefab.Create(transform, startPosition, mainWordRange[hidIndex],
                                hiddenWords[hidIndex], minTempw * 0.8f,
                                foundedWords.FindIndex(f => f == hiddenWords[hidIndex]) >= 0);
                            prefixPartPosition.x += blankWord.width;
                            TopWords.Add(blankWord);
                            constantPart = "";
                            hidIndex++;
                        }
                    }
                }
                
                // Text after the last blank becomes a final fragment.
                if (constantPart.Length > 0)
                {
                    var sentencePart = TopSentencePrefab.Create(transform, prefixPartPosition, constantPart, screenWidth,
                        fontSize);
                    prefixPartPosition.x += sentencePart.width;
                    sentences.Add(sentencePart);
                }


                // Centres the row: on a 1000-wide board with 800 of content, every part made for
                // this sentence moves right by 100. The two counters keep earlier rows untouched.
                beforeLeftGap = (screenWidth - prefixPartPosition.x) / 2;

                for (int k = lastTopWordsCounter; k < TopWords.Count; k++)
                {
                    var topWordPartPosition = TopWords[k].transform.localPosition;
                    topWordPartPosition.x += beforeLeftGap;
                    TopWords[k].transform.localPosition = topWordPartPosition;
                }

                for (int k = lastSentencesCounter; k < sentences.Count; k++)
                {
                    var sentencePartPosition = sentences[k].transform.localPosition;
                    sentencePartPosition.x += beforeLeftGap;
                    sentences[k].transform.localPosition = sentencePartPosition;
                }

                lastTopWordsCounter = TopWords.Count;
                lastSentencesCounter = sentences.Count;
                // Each sentence gets its own row, one minTempw lower, and the board height below
                // is the total of these steps.
                prefixPartPosition.y -= minTempw;
                prefixPartPosition.x = 0;
            }

            targetRect = rectTransform.rect;
            targetRect.height = -prefixPartPosition.y;
            rectTransform.sizeDelta = targetRect.size;
        }
        else
        {
            // Sorts words by length and keeps mainWords aligned with them.
            SortHelper.SortByMain(ref words, ref mainWords);
            topWords.Clear();
            int it = 0;

            foreach (string word in words)
            {
                topWords.Add(new TopWord(word, mainWords[it++]));
            }

            screenWidth = (int)rectTransform.rect.width;
            tempw = maxw;
            // Tries cell sizes from maxw downward in steps of 5 while they stay above minw, and
            // keeps the first size that wraps into at most three rows; if none does, the last size
            // tried remains. Each word takes letters times size plus half a size of gap. At size
            // 80, 5-letter words take 440 each, so two fit a 1000-wide row and the third wraps.
            for (int w = maxw; w > minw; w -= 5)
            {
                tempw = w;
                linesCount = 0;
                lineWidth = 0;
                wordWidth = 0;
                foreach (TopWord topWord in topWords)
                {
                    wordWidth = (int)((topWord.Length * tempw) + (tempw / 2f));

                    topWord.position.x = lineWidth;
                    topWord.position.y = (-linesCount) * (tempw + 10);
                    lineWidth += wordWidth;
                    // A word that overflows starts the next row at x 0, and a single word wider
                    // than the board still sits alone on its row.
                    if (lineWidth > screenWidth)
                    {
                        lineWidth = wordWidth;
                        linesCount++;
                        topWord.position.x = 0;
                        topWord.position.y = (-linesCount) * (tempw + 10);
                    }
                }

                if (linesCount < 3)
                    break;
            }

            // Rows are recovered by grouping on y, which is the same for every word in a row.
            List<List<TopWord>> groups =
                topWords.GroupBy(w => w.position.y).Select(grp => grp.ToList()).ToList();

            targetRect = rectTransform.rect;
            // The height covers linesCount + 1 rows of the cell size plus 10 of spacing each, with
            // 30 extra.
            targetRect.height = ((linesCount + 1) * (tempw + 10) + 30);
            rectTransform.sizeDelta = targetRect.size;
            foreach (var lineWords in groups)
            {
                var lineLetterCount = 0;
                foreach (var topWord in lineWords)
                {
                    lineLetterCount += topWord.Length;
                }

                // Centres each row without the trailing half-size gap: two words with 10 letters
                // in total at size 80 measure 840, so on a 1000-wide board they start at 80.
                // startGap.y stays 0, so rows keep their y.
                startGap.x = (screenWidth - (lineLetterCount * tempw + (lineWords.Count - 1) * (tempw / 2f))) / 2f;

                foreach (TopWord w in lineWords)
                    TopWords.Add(TopWordPrefab.Create(transform, startGap + w.position, w.mainWord, w.word, tempw,
                        foundedWords.FindIndex(x => x == w.word) >= 0));
            }
        }

        // Daily levels show their picture in place of the subject and the level number.
        if (normalLevelsHolder.currentLevel.dailyPic != null)
        {
            levelSubjectObject.SetActive(false);
            levelPic.transform.parent.gameObject.SetActive(true);
            levelNumberObject.gameObject.SetActive(false);
            levelPic.sprite = normalLevelsHolder.currentLevel.dailyPic;
        }
        else
        {
            levelSubjectObject.SetActive(true);
            levelPic.transform.parent.gameObject.SetActive(false);
        }

        var gIndex = 0;
        // Restores the saved flags in the word-then-letter order used when saving, and relies on
        // the array holding one flag per letter of the rebuilt board.
        if (guides.Count > 0)
        {
            gIndex = 0;
            foreach (var w in TopWords)
            {
                foreach (var l in w.letters)
                {
                    l.setTopGuideWithoutParticle(guides[gIndex]);
                    gIndex++;
                }
            }
        }
        // Rebuilds the holder's layout now, so its size reflects the new cells in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(wordsHolderRectTransform);
    }

    void OnShowWords(params object[] parameters)
    {
        
    }

    public Image levelPic;
    public GameObject levelSubjectObject;
    public GameObject levelNumberObject;
    public Canvas mainCanvas;


    public Gameplay_RemoteConfigData gameplayRemoteData;
    /// <summary>
    /// Scratch layout values kept as fields; the word-mode branch reads tempw and linesCount after
    /// its loop to size and centre the rows.
    /// </summary>
    int screenWidth, tempw = 0, linesCount = 0, lineWidth = 0, wordWidth = 0;

}

public static class SortHelper
{
    static List<KeyValuePair<int, string>> pair = new List<KeyValuePair<int, string>>();


    /// <summary>
    /// Pairs each entry of mainList with its index, sorts by string length with LINQ's stable
    /// OrderBy, and rebuilds list from the saved indices. For example, apple, cat with A, C becomes
    /// cat, apple with C, A. Both arguments are replaced with new lists.
    /// </summary>
    public static void SortByMain(ref List<string> mainList, ref List<string> list)
    {
        pair.Clear();
        List<KeyValuePair<string, int>> sortedValues = mainList.Select((x, i)
                =>
                new KeyValuePair<string, int>(x, i))
            .OrderBy(x => x.Key.Length)
            .ToList();
        mainList = sortedValues.Select(x => x.Key).ToList();
        List<int> order = sortedValues.Select(x => x.Value).ToList();


        List<string> sortedList = new List<string>();
        foreach (var pos in order)
        {
            sortedList.Add(list[pos]);
        }

        list = sortedList;
    }
}
