/*
 * Runs the letter-stack board: it places word objects' cells on an MGrid, follows a drag along one
 * row or column to pick letters, and judges the picked string when the pointer is released.
 * Building is deferred: OnCreateStackBoard only sets onshow, and Update does the build once
 * frameCounter passes 10, after forcing a layout pass. After a build, a found word or a shuffle,
 * the cells' sibling order and the shadow strip are reset and findVisibleWords refills
 * visibleWords. The stack guide, the top guide and the timed help events all read that list. Found
 * words live in the current level's foundedWords, which each step consults to skip or drop words.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using I2.Loc;
using System;
using UnityEngine.UI;
using RTLTMPro;
using System.Linq;
using ValtaNo;
using ValtaNo.Tournament;
public class StackBoardController : MonoBehaviour
{
    /// <summary>
    /// Supplies the grid column and row limits, the wrong-word threshold and the tutorial timer
    /// used in Update.
    /// </summary>
    [SerializeField] Gameplay_RemoteConfigData gameplay_remote;
    public StackCell StackCellPrefab;

    public RectTransform boardRectTransform;
    public TutorialManager tutorialManager;
    
    /// <summary>
    /// Replaced by a new MGrid on each build and each shuffle; cells reach their neighbours through
    /// its gridCell links.
    /// </summary>
    MGrid grid;
    public GameEvent WordFoundedEvent;
    public GameEvent LevelCompletedEvent;

    public LevelHolder normalLevelsHolder;

    public GameEvent showWordsEvent;
    public SelectedWordController selectedWordController;
    public GameEvent shuffleEvent;
    public GameEvent stackBoardGuideEvent;
    public GameEvent topBoardGuideEvent;
    public GameEvent topBoardGuideDataEvent;
    public GameEvent CreateStackBoardEvent;

    /// <summary>
    /// Read through normalLevelsHolder on every access, so it follows whichever level is current at
    /// the time of the call.
    /// </summary>
    FoundedWordsArray foundedWords
    {
        get {
            return normalLevelsHolder.currentLevel.foundedWords;
        }
    }
    public StackCellShadow stackCellShadow;

    public WordsPotHolder wordsPotHolder;
    public AnimatedLetterPrefab animatedLetterPrefab;
    GameObject wordsPotButton;
    public GameEvent wordPotEvent;
    public Transform animatedLetterParent;
    public GameEvent StackBoardGuideUsedEvent;
    public GameEvent ShowInstagramTutorialEvent;
    public GameEvent ShowWordHelpEvent;
    public GameEvent WrongWordEvent;
    /// <summary>
    /// Counts wrong multi-letter submissions; it is reset by a found word, a word-pot word, a board
    /// build or reaching the threshold.
    /// </summary>
    int wrongCounts;
    /// <summary>
    /// Seconds since the last help trigger; Update compares it with 30.
    /// </summary>
    float help_dt;
    /// <summary>
    /// Seconds since the last tutorial trigger; Update compares it with the remote instagram_time.
    /// </summary>
    float instagram_dt;
    /// <summary>
    /// Zeroing the counters here means a re-enabled board starts its help and tutorial timers from
    /// scratch.
    /// </summary>
    private void OnEnable()
    {
        showWordsEvent.RegisterListener(OnShowWords);
        shuffleEvent.RegisterListener(reShuffle);
        CreateStackBoardEvent.RegisterListener(OnCreateStackBoard);
        stackBoardGuideEvent.RegisterListener(OnStackGuide);
        topBoardGuideEvent.RegisterListener(OnTopGuide);
        help_dt = 0;
        wrongCounts = 0;
        instagram_dt = 0;
    }
    /// <summary>
    /// Unregisters the same five handlers that OnEnable adds, so a disabled board no longer reacts
    /// to these events.
    /// </summary>
    private void OnDisable()
    {
        showWordsEvent.UnRegisterListener(OnShowWords);
        shuffleEvent.UnRegisterListener(reShuffle);
        CreateStackBoardEvent.UnRegisterListener(OnCreateStackBoard);
        stackBoardGuideEvent.UnRegisterListener(OnStackGuide);
        topBoardGuideEvent.UnRegisterListener(OnTopGuide);
    }
    /// <summary>
    /// Sorts active cells by row and applies that order as sibling index, so cells in higher rows
    /// are drawn over lower ones. It then sizes the shadow to the row-0 cells. Example: four row-0
    /// cells 80 wide with endPosition.x of 10, 90, 170 and 250 give a shadow at x 10 that is 320
    /// wide.
    /// </summary>
    void reArrangeCells()
    {
        List<StackCell> allCells = new List<StackCell>();
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                if (sc.isActive)
                {
                    allCells.Add(sc);
                }
            }
        }
        allCells = allCells.OrderBy((x) => x.row).ToList();
        int index = 0;
        foreach (StackCell sc in allCells)
        {
            sc.transform.SetSiblingIndex(index++);
        }
        if (allCells.Count > 0)
        {
            // Starts high so that Mathf.Min takes the smallest row-0 x. With no row-0 cell, x
            // stays at 100000 and the width is 0.
            float x = 100000;
            var cellSize = allCells[0].getSize();
            int count = 0;
            foreach (var cell in allCells)
            {
                if (cell.row == 0)
                {
                    count++;
                    x = Mathf.Min(x, cell.endPosition.x);
                }
            }
            stackCellShadow.setSizeAndPosition(new Vector3(x, 0, 0), cellSize.x * count, cellSize.y);
            // As the first sibling, the shadow is drawn under every cell.
            stackCellShadow.transform.SetAsFirstSibling();
        }
        else
        {
            stackCellShadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only arms the deferred build that Update runs once frameCounter exceeds 10; the pot is
    /// initialised here, before that build.
    /// </summary>
    void OnCreateStackBoard(params object[] parameters)
    {
       
        wordsPotHolder.wordsPot.Init();

        onshow = true;
        frameCounter = 0;
        help_dt = 0;
        instagram_dt = 0;
        wrongCounts = 0;
    }
    /// <summary>
    /// Activates every cell of every word object, including the inactive ones, and restarts the
    /// help timer.
    /// </summary>
    void OnShowWords(params object[] parameters)
    {
        help_dt = 0;
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                sc.Activate();
            }
        }
    }
    /// <summary>
    /// The active cells are gathered before found words are dropped, so cells of found words can
    /// fill the inactive slots of the remaining words. The words are then shuffled and placed on a
    /// fresh grid, and visible words are recomputed.
    /// </summary>
    void reShuffle(params object[] parameters)
    {
        List<StackCell> allCells = new List<StackCell>();
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                if (sc.isActive)
                {
                    allCells.Add(sc);
                }
            }
        }
        //clear founded words
        wordObjects.RemoveAll((w) =>
        {
            return foundedWords.FindIndex((x) => x == w.stackWord) >= 0;
        });

        List<StackCell> newAllCells = new List<StackCell>();
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                newAllCells.Add(sc);
            }
        }

        foreach (WordObject wo in wordObjects)
        {
            for (int i = 0; i < wo.cells.Count; i++)
            {
                StackCell c1 = wo.cells[i];
                if (c1.isActive == false)
                {
                    // Borrows an active cell with the same letter whose index belongs to no
                    // remaining word. Example: an inactive C slot in a remaining word can take an
                    // active C from a found word that was removed.
                    var r = allCells.FindIndex(x => (x.letter == c1.letter && newAllCells.FindIndex(nc => nc.index == x.index) < 0));
                    if (r >= 0)
                    {
                        wo.cells[i] = allCells[r];
                        // Removing the borrowed cell stops it from filling two slots.
                        allCells.RemoveAt(r);
                    }
                }
            }
        }

        wordObjects.shuffle();
        // A new grid is built from the remote limits and handed to wordObjects through setGrid
        // before update.
        grid = new MGrid(gameplay_remote.maxStackColumns, gameplay_remote.maxStackRows, gameplay_remote);
        grid.AddWords(wordObjects.ToList(), boardRectTransform, true);

        wordObjects.setGrid(grid);
        wordObjects.update();
        reArrangeCells();
        findVisibleWords();
    }
    /// <summary>
    /// Walks visible words and their cells in order, marks the first cell that has no StackGuide
    /// yet, then returns. One call reveals one cell; when every visible cell is already guided, no
    /// sound plays and no event is raised.
    /// </summary>
    void OnStackGuide(params object[] parameters)
    {
        for (int i = 0; i < visibleWords.Count; i++)
        {
            int index = -1;
            foreach (StackCell sc in visibleWords[i].visibleCells)
            {
                index++;
                if (sc.StackGuide == false)
                {
                    sc.StackGuide = true;
                    wordObjects.update();
                    AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_hintEffect);
                    StackBoardGuideUsedEvent.Raise();
                    return;
                }
            }
        }
    }
    void OnTopGuide(params object[] parameters)
    {
        // Passes the visibleWords list object itself, which findVisibleWords later clears and
        // refills in place.
        topBoardGuideDataEvent.Raise(visibleWords);
    }
    /// <summary>
    /// Refilled by findVisibleWords with at most one placement for each unfound word.
    /// </summary>
    public List<VisibleWord> visibleWords = new List<VisibleWord>();

    /// <summary>
    /// For each unfound word, tries each active cell holding its first letter. Four cursors (right,
    /// left, top, bottom) move one cell per letter and each is nulled when its cell's letter
    /// differs. If any cursor survives the whole word, the cells are collected in the first
    /// surviving direction, in the order right, top, bottom, left, and no other start cell is
    /// tried.
    /// </summary>
    void findVisibleWords()
    {
        visibleWords.Clear();

        List<StackCell> allCells = new List<StackCell>();

        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                if (sc.isActive)
                {
                    allCells.Add(sc);
                }
            }
        }

        foreach (WordObject wordObject in wordObjects)
        {
            if (foundedWords.Contains(wordObject.stackWord))
                continue;
            foreach (var firstLetter in allCells.FindAll((x) => x.letter == wordObject.stackWord[0]))
            {
                GridCell right, left, top, bottom;
                bottom = top = left = right = firstLetter.gridCell;
                int index = 0;
                foreach (var letter in wordObject.stackWord)
                {
                    // The first letter is checked against the start cell itself; the cursors only
                    // move from the second letter on.
                    if (index++ > 0)
                    {
                        right = right?.Right;
                        left = left?.Left;
                        top = top?.Top;
                        bottom = bottom?.Bottom;
                    }
                    // When all four directions have failed, the remaining letters are skipped.
                    if (right == null && left == null && top == null && bottom == null)
                    {
                        break;
                    }

                    right = right != null && right.cell != null && letter == right.cell.letter ? right : null;
                    left = left != null && left.cell != null && letter == left.cell.letter ? left : null;
                    top = top != null && top.cell != null && letter == top.cell.letter ? top : null;
                    bottom = bottom != null && bottom.cell != null && letter == bottom.cell.letter ? bottom : null;
                }

                // Example: for DOG starting at D, if only the bottom cursor saw O and then G, the
                // loop below collects D, O and G going Bottom.
                if (right != null || left != null || top != null || bottom != null)
                {
                    GridCell c = firstLetter.gridCell;
                    var newVisibleWord = new VisibleWord() { wordObject = wordObject };
                    for (index = 0; index < wordObject.stackWord.Length; index++)
                    {
                        newVisibleWord.visibleCells.Add(c.cell);
                        if (right != null)
                        {
                            c = c.Right;
                        }
                        else if (top != null)
                        {
                            c = c.Top;
                        }
                        else if (bottom != null)
                        {
                            c = c.Bottom;
                        }
                        else if (left != null)
                        {
                            c = c.Left;
                        }
                    }
                    visibleWords.Add(newVisibleWord);
                    break;
                }
            }
        }

        // With nothing visible while words remain, this reshuffles, and reShuffle ends by calling
        // this method again on the new layout.
        if (visibleWords.Count <= 0 && foundedWords.Count < normalLevelsHolder.currentLevel.stackWords.Count)
        {
            reShuffle();
        }

        // Counts visible words whose own cells share one row or one column, with first-to-last
        // span plus one equal to Count. Example: columns 3 and 6 in one row give 4, which matches
        // a 4-letter word. The count is only logged.
        int realVisibleWordsCount = 0;
        foreach (VisibleWord v in visibleWords)
        {
            if (v.wordObject.cells.FindIndex((x) => x.gridCell.row != v.wordObject.cells[0].gridCell.row) < 0
                && Mathf.Abs(v.wordObject.cells[0].gridCell.col - v.wordObject.cells.Last().gridCell.col) + 1 == v.wordObject.Count)
            {
                realVisibleWordsCount++;
            }
            else if (v.wordObject.cells.FindIndex((x) => x.gridCell.col != v.wordObject.cells[0].gridCell.col) < 0
                && Mathf.Abs(v.wordObject.cells[0].gridCell.row - v.wordObject.cells.Last().gridCell.row) + 1 == v.wordObject.Count)
            {
                realVisibleWordsCount++;
            }
        }

        if (visibleWords.Count > 0)
        {
            // stackWords and mainWords are read as parallel lists, so the index of the stack word
            // selects its main word.
            var index = normalLevelsHolder.currentLevel.stackWords.FindIndex((x) => x == visibleWords[0].wordObject.stackWord);
            if (index >= 0)
            {
                // Stored under the current language code in the static dictionary, so the value is
                // shared by every controller.
                GenericTools.AddOrUpdate(lastVisibleWord, LocalizationManager.CurrentLanguage, normalLevelsHolder.currentLevel.mainWords[index]);
            }
        }
        else
        {
            GenericTools.AddOrUpdate(lastVisibleWord, LocalizationManager.CurrentLanguage, "empty");
        }

        

        Debug.Log("real:" + realVisibleWordsCount + ",all:" + visibleWords.Count());
    }
    /// <summary>
    /// Runs after a found word has been added to foundedWords. The search skips that word, and the
    /// later block drops found words and refills inactive slots in the same way as reShuffle, but
    /// without a new grid or a shuffle.
    /// </summary>
    void updateBoard()
    {
        grid.updateBoard(boardRectTransform);
        reArrangeCells();

        findVisibleWords();

        List<StackCell> allCells = new List<StackCell>();
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                if (sc.isActive)
                {
                    allCells.Add(sc);
                }
            }
        }

        //clear founded words
        wordObjects.RemoveAll((w) =>
        {
            return foundedWords.FindIndex((x) => x == w.stackWord) >= 0;
        });


        List<StackCell> newAllCells = new List<StackCell>();
        foreach (WordObject wo in wordObjects)
        {
            foreach (StackCell sc in wo.cells)
            {
                newAllCells.Add(sc);
            }
        }

        foreach (WordObject wo in wordObjects)
        {
            for (int i = 0; i < wo.cells.Count; i++)
            {
                StackCell c1 = wo.cells[i];
                if (c1.isActive == false)
                {
                    var r = allCells.FindIndex(x => (x.letter == c1.letter && newAllCells.FindIndex(nc => nc.index == x.index) < 0));
                    if (r >= 0)
                    {
                        wo.cells[i] = allCells[r];
                        allCells.RemoveAt(r);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Callback given to every cell. It records the start point and start grid cell, and sets the
    /// static touchDown that Update polls.
    /// </summary>
    void OnCellTouchDown(StackCell stackCell)
    {
        touchPointStart = stackCell.center.position;
        touchedCell = stackCell.gridCell;
        touchDown = true;
    }
    int frameCounter = 0;

    GridCell touchedCell;
    /// <summary>
    /// Static, so it outlives this controller; keyed by language code.
    /// </summary>
    public static Dictionary<string, string> lastVisibleWord = new Dictionary<string, string>();
    Vector3 touchPointStart = new Vector3(0, 0);
    /// <summary>
    /// Rebuilt every frame while dragging; lastTouchedWord keeps the previous frame's selection so
    /// cells that dropped out can be deselected and the right sound chosen.
    /// </summary>
    private List<StackCell> touchedWord = new List<StackCell>();
    private List<StackCell> lastTouchedWord = new List<StackCell>();

    [HideInInspector]
    public static bool touchDown = false;

    WordObjectArray wordObjects;
    bool onshow = false;

    /// <summary>
    /// Index into cellSelectAudioEffects, wrapped to 0–9, so each audio list needs at least ten
    /// entries.
    /// </summary>
    int pitchCounter = 0;
    int pitchBackCounter = 0;

    public List<AudioManager.ItemEnum> cellSelectAudioEffects;
    public List<AudioManager.ItemEnum> cellDeselectAudioEffects;


    public AddPointsEvent addTournamentPointsEvent;

    void Update()
    {
        if (onshow)
        {
            pitchCounter = 0;
            frameCounter++;
            // The layout is rebuilt right away, so rect positions are current before any cell is
            // placed.
            if (frameCounter > 10)
            {
                stackCellShadow.Init();
                stackCellShadow.gameObject.SetActive(true);
                visibleWords.Clear();
                LayoutRebuilder.ForceRebuildLayoutImmediate(boardRectTransform);
                var words = new List<string>();
                var mainWords = new List<string>();
                words.AddRange(normalLevelsHolder.currentLevel.stackWords);
                mainWords.AddRange(normalLevelsHolder.currentLevel.mainWords);

                // Pairs stack words with main words by position. Zip stops at the shorter list,
                // and ToDictionary throws on a repeated stack word.
                var mWords = words.Zip(mainWords, (k, v) => new { k, v })
                                  .ToDictionary(x => x.k, x => x.v);

                var unfoundWords = mWords.Where(w => foundedWords.FindIndex((x) => x == w.Key) < 0).
                    ToDictionary(w => w.Key, w => w.Value);

                words = new List<string>(unfoundWords.Keys);
                mainWords = new List<string>(unfoundWords.Values);
               
                // The previous word objects are destroyed before new ones are created.
                if (wordObjects != null)
                {
                    foreach (WordObject wo in wordObjects)
                    {
                        wo.destroy();
                    }
                }

                grid = new MGrid(gameplay_remote.maxStackColumns, gameplay_remote.maxStackRows, gameplay_remote);
                wordObjects = new WordObjectArray(this.transform, boardRectTransform, normalLevelsHolder.currentLevel, grid, StackCellPrefab, OnCellTouchDown);
                // When the array comes back empty, fresh word objects are built from the unfound
                // words; otherwise the words it loaded are kept and are not placed again here.
                if (wordObjects.Count == 0) //no save yet
                {
                    int wIndex = 0;
                    for (int i = 0; i < words.Count; i++)
                    {
                        // wIndex is shared by ref across every WordObject construction in this
                        // loop.
                        var wordObject = new WordObject(transform, words[i], mainWords[i], StackCellPrefab, OnCellTouchDown, ref wIndex);
                        wordObjects.Add(wordObject);
                    }
                    wordObjects.shuffle();
                    grid.AddWords(wordObjects.ToList(), boardRectTransform);
                    wordObjects.update();
                }

                reArrangeCells();
                findVisibleWords();
                onshow = false;
            }
        }

        if (touchDown)
        {
            Vector3 mousePositionScreen = Input.mousePosition;

            // At this point touchedWord still holds the last frame's cells, and any older cell not
            // in it is deselected by row and column.
            foreach (var tw in lastTouchedWord)
            {
                if (touchedWord.FindIndex(x => x.row == tw.row && x.col == tw.col) < 0)
                {
                    tw.OnDeselect();
                }
            }

            // On release, the checks run in a fixed order: a duplicate (already found, or already
            // in the pot's level list and not a board word), then a board word, then a word-pot
            // word when the pot is enabled, then a wrong word or a single letter.
            if (Input.GetMouseButton(0) == false) //released
            {
                touchDown = false;
                var cWord = wordObjects.Find((x) => x.stackWord == GenericTools.CharListToString(touchedWord));
                bool containsWordPot = false;
                // containsWordPot stays false when the string is not a key.
                wordsPotHolder.wordsPot.words.TryGetValue(GenericTools.CharListToString(touchedWord), out containsWordPot);

                if (foundedWords.FindIndex((x) => x == GenericTools.CharListToString(touchedWord)) >= 0
                    || (
                        wordsPotHolder.wordsPot.foundedWords_Level.FindIndex((x) => x == GenericTools.CharListToString(touchedWord)) >= 0
                        && cWord == null
                        ))
                {
                    AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_duplicated);
                    WrongWordEvent.Raise(GenericTools.CharListToString(touchedWord));
                    selectedWordController.wrongWord();
                    foreach (StackCell sc in touchedWord)
                    {
                        sc.OnDuplicatedWord();
                    }
                }
                else if (cWord != null)
                {
                    AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_wordRight);
                    selectedWordController.correctWord();
                    WordFoundedEvent.Raise(cWord.stackWord, touchedWord, animatedLetterParent);
                    foreach (StackCell sc in touchedWord)
                    {
                        sc.OnWordFounded();
                    }
                    help_dt = 0;
                    wrongCounts = 0;
                    instagram_dt = 0;
                    foundedWords.Add(cWord.stackWord);


                    // Once every stack word is found, the level ends and the stored prefs of the
                    // top board, the found words and the word objects are cleared. The board is
                    // still updated below.
                    if (foundedWords.Count == normalLevelsHolder.currentLevel.stackWords.Count)
                    {

                        LevelCompletedEvent.Raise();
                        wordsPotHolder.wordsPot.ClearOnLevelEnd();

                        TopBoardController.ClearPrefs();
                        FoundedWordsArray.ClearPrefs();
                        WordObjectArray.ClearPrefs();
                    }
                    updateBoard();
                    wordObjects.update();
                }
                else if (containsWordPot && tutorialManager.wordsPotEnabled)
                {
                    selectedWordController.correctWord();

                    // The tag lookup runs only until it finds the button, and the result is
                    // cached. With no button, the pot word gets correctWord feedback and nothing
                    // more.
                    if (!wordsPotButton)
                    {
                        wordsPotButton = GameObject.FindGameObjectWithTag("wordspot");
                    }
                    if (wordsPotButton != null)
                    {
                        wrongCounts = 0;
                        AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_podWord);
                        foreach (StackCell sc in touchedWord)
                        {
                            animatedLetterPrefab.Create(
                               wordsPotButton.transform,
                                sc.center.transform.position,
                                wordsPotButton.transform.position,
                                Vector3.zero,
                                sc.rectTransform.sizeDelta,
                                sc.rectTransform.sizeDelta,
                                        sc.letter, true,
                                        0, 0
                                );

                        }
                        foreach (StackCell sc in touchedWord)
                        {
                            sc.OnOneLetter();
                        }
                        wordsPotHolder.wordsPot.AddWord(GenericTools.CharListToString(touchedWord));
                        // The pot event and the tournament point are raised 0.4 s after the flying
                        // letters are spawned.
                        StartCoroutine(RaiseWordPotEvent(0.4f));
                    }

                }
                else
                {
                    if (touchedWord.Count > 1)
                    {
                        wrongCounts++;
                        AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_wordWrong);
                        WrongWordEvent.Raise(GenericTools.CharListToString(touchedWord));

                        selectedWordController.wrongWord();
                        // A vertical selection is one whose first two cells differ in row.
                        bool vertical = touchedWord[0].row != touchedWord[1].row;
                        foreach (StackCell sc in touchedWord)
                        {
                            sc.OnWordFinished(vertical);
                        }
                    }
                    else
                    {
                        selectedWordController.oneLetter();
                        foreach (StackCell sc in touchedWord)
                        {
                            sc.OnOneLetter();
                        }
                    }
                }
                touchedWord.Clear();
            }
            else
            {
                // While the pointer is held, the selection is rebuilt from the start cell every
                // frame.
                lastTouchedWord.Clear();
                foreach (var tw in touchedWord)
                {
                    lastTouchedWord.Add(tw);
                }

                touchedWord.Clear();

                // ScreenToWorldPoint needs a depth, and 10 units from the camera is used here.
                mousePositionScreen.z = 10;

                Vector3 mousePositionWorld = Camera.main.ScreenToWorldPoint(mousePositionScreen);
                Vector3 mDirection = mousePositionWorld - touchPointStart;
                mDirection.z = 0;
                // The angle from right is between 0 and 180. Strictly between 45 and 135 counts as
                // vertical, so 60° is vertical and exactly 45° is horizontal.
                float angle = Mathf.Abs(Vector3.Angle(Vector3.right, mDirection));

                var c = touchedCell;
                if (angle > 45.0f && angle < 135.0f)
                {
                    // The do-while always selects the start cell. It moves to the next neighbour
                    // only once the pointer has passed that cell's near edge (its bottom edge
                    // going up, its top edge going down).
                    do
                    {
                        c.cell.OnSelect();
                        touchedWord.Add(c.cell);

                        if (mDirection.y >= 0)
                            c = c.Top;
                        else
                            c = c.Bottom;
                    } while (c != null && c.cell != null && (mDirection.y >= 0 ? mousePositionWorld.y > c.cell.bottom_t.position.y : mousePositionWorld.y < c.cell.top_t.position.y));
                }
                else
                {
                    // Moving horizontally, the next cell joins once the pointer passes its right
                    // edge going left, or its left edge going right.
                    do
                    {
                        c.cell.OnSelect();
                        touchedWord.Add(c.cell);

                        if (mDirection.x < 0)
                            c = c.Left;
                        else
                            c = c.Right;
                    } while (c != null && c.cell != null && (mDirection.x < 0 ? mousePositionWorld.x < c.cell.right_t.position.x : mousePositionWorld.x > c.cell.left_t.position.x));
                }

                selectedWordController.showWord(GenericTools.CharListToString(touchedWord));

                // A sound plays only when the selection grew or shrank; the same length plays
                // nothing.
                if (lastTouchedWord.Count < touchedWord.Count)
                {
                    pitchCounter++;
                    if (pitchCounter > 9)
                        pitchCounter = 0;

                    AudioManager.instance.Item_Play(cellSelectAudioEffects[pitchCounter]);
                }
                if (lastTouchedWord.Count > touchedWord.Count)
                {
                    pitchBackCounter++;
                    if (pitchBackCounter > 9)
                        pitchBackCounter = 0;

                    AudioManager.instance.Item_Play(cellDeselectAudioEffects[pitchBackCounter]);
                }
            }
        }
        else
        {
            pitchCounter = 0;
            pitchBackCounter = 0;
        }

        // Reaching the remote threshold raises the tutorial event and starts the count again.
        if (wrongCounts >= gameplay_remote.instagram_wrongCount)
        {
            wrongCounts = 0;
            ShowInstagramTutorialEvent.Raise();
        }
        help_dt += Time.deltaTime;

        // Help fires after 30 s without a found word or a reset, but only while some word is
        // visible.
        if (help_dt > 30 && visibleWords.Count > 0)
        {
            help_dt = 0;
            ShowWordHelpEvent.Raise();
        }

        instagram_dt += Time.deltaTime;
        if (instagram_dt > gameplay_remote.instagram_time && visibleWords.Count > 0)
        {
            instagram_dt = 0;
            ShowInstagramTutorialEvent.Raise();
        }
    }


    /// <summary>
    /// Fires the pot event after the delay, and adds one tournament point at the button if it is
    /// still found.
    /// </summary>
    IEnumerator RaiseWordPotEvent(float delay)
    {
        yield return new WaitForSeconds(delay);
        wordPotEvent.Raise();
        if (wordsPotButton != null)
        {
            addTournamentPointsEvent.Raise(wordsPotButton.transform, 1);
        }
    }
}
