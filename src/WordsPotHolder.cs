using UnityEngine;

/// <summary>
/// The asset that the board and the words pot menu share, so both see the same bonus words.
/// </summary>
[CreateAssetMenu(menuName = "WordsPotHolder")]
public class WordsPotHolder : ScriptableObject
{
    public WordsPot wordsPot = new WordsPot();
}
