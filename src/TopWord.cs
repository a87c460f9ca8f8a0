/*
 * Holds a word, its paired main word, its letter count and a layout position.
 */
using UnityEngine;


public class TopWord
{
    public string word, mainWord;
    public Vector3 position = new Vector3(0, 0, 0);
    public int Length;

    public TopWord(string word, string mainWord)
    {
        this.word = word;
        this.mainWord = mainWord;
        Length = word.Length;
    }
}
