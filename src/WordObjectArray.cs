using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The board's unfound words. After each change the tiles' grid places and guide flags are saved,
/// but only for the last reached level, so a later visit restores the same board.
/// </summary>
public class WordObjectArray : IEnumerable<WordObject>
{
    public class SavedCell
    {
        public int row, col, index;
        public bool guide;
    }

    public class SavedWord
    {
        public string stackWord, mainWord;
        public WordOrientation orientation;
        public List<SavedCell> cells = new List<SavedCell>();
    }

    List<WordObject> words = new List<WordObject>();
    Level level;
    MGrid grid;

    static string keyName_words => LevelHolder.SaveKey("Level_StackBoard_words");

    public static void ClearPrefs()
    {
        if (PlayerPrefs.HasKey(keyName_words)) PlayerPrefs.DeleteKey(keyName_words);
    }

    /// <summary>
    /// Restores the saved board of the last level into the grid; with no usable save the array
    /// stays empty and the caller lays the words out fresh.
    /// </summary>
    public WordObjectArray(Transform parent, RectTransform boardRectTransform, Level level, MGrid grid,
        StackCell prefab, StackCell.CellTouchDownListener listener)
    {
        this.level = level;
        this.grid = grid;

        if (level.levelNumber != LevelHolder.levelNum_last || !PlayerPrefs.HasKey(keyName_words))
            return;

        var savedWords = JsonConvert.DeserializeObject<List<SavedWord>>(PlayerPrefs.GetString(keyName_words));
        if (savedWords == null || !fitsGrid(savedWords))
            return;

        int index = 0;
        foreach (SavedWord savedWord in savedWords)
        {
            var word = new WordObject(parent, savedWord.stackWord, savedWord.mainWord, prefab, listener, ref index);
            word.orientation = savedWord.orientation;
            for (int i = 0; i < word.cells.Count; i++)
            {
                StackCell cell = word.cells[i];
                SavedCell savedCell = savedWord.cells[i];
                cell.index = savedCell.index;
                grid.gridCells[savedCell.row, savedCell.col].putCell(cell);
                grid.cells.Add(cell);
                if (savedCell.guide)
                {
                    cell.activeGuideWithoutParticle();
                }
            }
            words.Add(word);
        }
        grid.wordsCount = words.Count;
        grid.AddSavedWords(boardRectTransform);
    }

    /// <summary>
    /// A save fits when every word has one tile per letter and no two tiles share a grid place.
    /// </summary>
    bool fitsGrid(List<SavedWord> savedWords)
    {
        var places = new HashSet<int>();
        foreach (SavedWord savedWord in savedWords)
        {
            if (string.IsNullOrEmpty(savedWord.stackWord) || savedWord.cells.Count != savedWord.stackWord.Length)
                return false;
            foreach (SavedCell savedCell in savedWord.cells)
            {
                if (savedCell.row < 0 || savedCell.row >= grid.rows || savedCell.col < 0 || savedCell.col >= grid.cols
                    || !places.Add(savedCell.row * grid.cols + savedCell.col))
                    return false;
            }
        }
        return true;
    }

    public int Count => words.Count;

    public void Add(WordObject word)
    {
        words.Add(word);
    }

    public int RemoveAll(System.Predicate<WordObject> match)
    {
        return words.RemoveAll(match);
    }

    public WordObject Find(System.Predicate<WordObject> match)
    {
        return words.Find(match);
    }

    public void shuffle()
    {
        words.Shuffle();
    }

    /// <summary>
    /// Called after a reshuffle builds a new grid, so later saves read places from it.
    /// </summary>
    public void setGrid(MGrid grid)
    {
        this.grid = grid;
    }

    /// <summary>
    /// Saves each word's tiles (grid place, index, guide flag). A tile that is not standing on the
    /// grid is left out, which makes the save unusable and the board is laid out fresh next time.
    /// </summary>
    public void update()
    {
        if (level.levelNumber != LevelHolder.levelNum_last)
            return;

        if (words.Count == 0)
        {
            ClearPrefs();
            return;
        }

        var savedWords = new List<SavedWord>();
        foreach (WordObject word in words)
        {
            var savedWord = new SavedWord { stackWord = word.stackWord, mainWord = word.mainWord, orientation = word.orientation };
            foreach (StackCell cell in word.cells)
            {
                if (cell.gridCell == null || grid.gridCells[cell.row, cell.col].cell != cell)
                    continue;
                savedWord.cells.Add(new SavedCell { row = cell.row, col = cell.col, index = cell.index, guide = cell.StackGuide });
            }
            savedWords.Add(savedWord);
        }
        PlayerPrefs.SetString(keyName_words, JsonConvert.SerializeObject(savedWords));
    }

    public IEnumerator<WordObject> GetEnumerator()
    {
        return words.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return words.GetEnumerator();
    }
}
