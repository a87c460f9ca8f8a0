using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sound effects played, oldest first, and the background music playing.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public List<ItemEnum> itemsPlayed = new List<ItemEnum>();
    public MusicEnum music = MusicEnum.music_main;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A volume of zero plays nothing.
    /// </summary>
    public void Item_Play(ItemEnum item, float volume = 1)
    {
        if (volume > 0)
        {
            itemsPlayed.Add(item);
        }
    }

    public void Audio_change(MusicEnum nextMusic)
    {
        music = nextMusic;
    }

    public enum ItemEnum
    {
        changeLevel,

        game_subjectPresent,
        game_wordRight,
        game_wordWrong,
        game_duplicated,
        game_falling,
        game_hintEffect,
        game_shuffleBtn,

        game_podWord,
        game_podMenuOpen,
        game_podCoinPop,

        // Rising pitches for a growing selection, falling ones for a shrinking one.
        game_select1,
        game_select2,
        game_select3,
        game_select4,
        game_select5,
        game_select6,
        game_select7,
        game_select8,
        game_select9,
        game_select10,
        game_deselect1,
        game_deselect2,
        game_deselect3,
        game_deselect4,
        game_deselect5,
        game_deselect6,
        game_deselect7,
        game_deselect8,
        game_deselect9,
        game_deselect10
    }

    public enum MusicEnum
    {
        music_main,
        music_game
    }
}
