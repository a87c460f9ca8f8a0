/*
 * Lays out the localized game title as letter tiles. Each space starts a new row, and letters fill
 * columns from a start offset that centres the longest word. The direction flips for right-to-left
 * languages. Leftover tiles are hidden, and the whole layout is rebuilt when the language changes.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;
using I2.Loc;


public class GameNamePack : MonoBehaviour
{
    public GameNameCell[] allGameNameCells;
    public LocalizedString gameName_string;

    private int rtlFactor = 1;

    /// <summary>
    /// These counters start again at each ShowName: at Start and on every language change.
    /// </summary>
    private int xFactor;
    private int yFactor;
    private int cellIndex;

    /// <summary>
    /// Saved in PlayerPrefs as a hex string without '#', and reads 0D79D1 until one is written.
    /// </summary>
    public static string gameNameColor
    {
        get => PlayerPrefs.GetString("gameNameColor", "0D79D1");
        set => PlayerPrefs.SetString("gameNameColor", value);
    }

    private void Start()
    {
        ShowName();
        // The title follows a language change, as the localized texts do.
        LocalizationManager.OnLocalizeEvent += ShowName;
    }

    private void OnDestroy()
    {
        // Removes the handler so the static event no longer calls this object after it is
        // destroyed.
        LocalizationManager.OnLocalizeEvent -= ShowName;
    }


    private void ShowName()
    {
        string gameName = gameName_string.ToString();
        xFactor = yFactor = cellIndex = 0;

        float startXPos = SetStartXPos(gameName);

        // Letters beyond the tile count are not shown, and spaces use no tile, so cellIndex can
        // trail i.
        for (int i = 0; i < gameName.Length && i < allGameNameCells.Length; i++)
        {
            string letter = gameName.Substring(i, 1);

            // A space starts a new row one step down at column 0, and two spaces in a row leave an
            // empty row.
            if (letter == " ")
            {
                xFactor = 0;
                yFactor--;

                continue;
            }

            allGameNameCells[cellIndex].SetInfo(letter, xFactor, yFactor, rtlFactor, startXPos);
            allGameNameCells[cellIndex].ObjectActivation(true);
            // Each placed tile moves to the front of the sibling list, so later letters draw
            // behind earlier ones.
            allGameNameCells[cellIndex].transform.SetAsFirstSibling();

            xFactor++;
            cellIndex++;
        }

        // Hides tiles left over from a longer earlier title.
        for (int i = cellIndex; i < allGameNameCells.Length; i++)
        {
            allGameNameCells[i].ObjectActivation(false);
        }
    }

    private float SetStartXPos(string gameName)
    {
        string[] allWords = gameName.Split(' ');

        float maxWordLength = 0;

        for (int i = 0; i < allWords.Length; i++)
        {
            if (maxWordLength < allWords[i].Length)
            {
                maxWordLength = allWords[i].Length;
            }
        }

        // rtlFactor is set here, before the loop in ShowName places any tile.
        rtlFactor = LocalizationManager.IsRight2Left ? -1 : 1;

        // Shifts the first column back by half the longest word's width. For example, a 6-letter
        // longest word with tiles 100 wide gives -300, and with GameNameCell's +0.5 column offset
        // the tiles run from -250 to 250, centred on 0.
        return (maxWordLength / 2) * -allGameNameCells[0].objectRect.rect.width * rtlFactor;
    }
}
