using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level word on the board: a tile per letter of its stack word.
/// </summary>
public class WordObject
{
    public List<StackCell> cells = new List<StackCell>();
    public string stackWord;
    public string mainWord;
    public WordOrientation orientation;

    public int Count => cells.Count;

    /// <summary>
    /// Tiles take running indices from index, which identify them when words swap tiles.
    /// </summary>
    public WordObject(Transform parent, string stackWord, string mainWord, StackCell prefab,
        StackCell.CellTouchDownListener listener, ref int index)
    {
        this.stackWord = stackWord;
        this.mainWord = mainWord;
        foreach (char letter in stackWord)
        {
            cells.Add(prefab.Create(parent, letter, listener, index++));
        }
    }

    /// <summary>
    /// Switching the tiles off hands them back to their pool.
    /// </summary>
    public void destroy()
    {
        foreach (StackCell cell in cells)
        {
            cell.gameObject.SetActive(false);
        }
    }
}
