/*
 * Moves the top panel's animator through integer states in response to game events: 1 when words
 * are shown, 2 on level completion and 3 three seconds later, and 0 when going to the next level.
 * It also fills and recolors the level number and subject texts on board creation, and recolors
 * them when the UI color changes.
 */
using RTLTMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TopPanelController : MonoBehaviour
{
    public Animator topBoardAnimator;
    public GameEvent levelCompletedEvent;
    public GameEvent gotoNextLevelEvent;
    public GameEvent showWordsEvent;
    public RTLTextMeshPro levelNumberText;
    public RTLTextMeshPro levelSubjectTect;
    public UIColor uiColor;
    public LevelHolder levelHolder;
    public GameEvent UIColorEvent;
    public GameEvent CreateStackBoardEvent;
    public I2.Loc.LocalizedString levelWordsText;
    private void OnEnable()
    {
        levelCompletedEvent.RegisterListener(OnLevelCompleted);
        gotoNextLevelEvent.RegisterListener(OnGotoNextLevel);
        UIColorEvent.RegisterListener(OnUIColorChanged);
        CreateStackBoardEvent.RegisterListener(OnCreateStackBoard);
        showWordsEvent.RegisterListener(OnShowWords);
    }
    private void OnDisable()
    {
        levelCompletedEvent.UnRegisterListener(OnLevelCompleted);
        gotoNextLevelEvent.UnRegisterListener(OnGotoNextLevel);
        UIColorEvent.UnRegisterListener(OnUIColorChanged);
        CreateStackBoardEvent.UnRegisterListener(OnCreateStackBoard);
        showWordsEvent.UnRegisterListener(OnShowWords);
    }

    public void OnUIColorChanged(params object[] parameters)
    {
        levelNumberText.color = uiColor.textColor;
        levelSubjectTect.color = uiColor.textColor;
    }

    void OnCreateStackBoard(params object[] parameters)
    {
        levelNumberText.color = uiColor.textColor;
        levelSubjectTect.color = uiColor.textColor;


        // For right-to-left languages the number comes first, as "12 " plus the label; otherwise
        // the label comes first, as the label plus " 12".
        levelNumberText.text = I2.Loc.LocalizationManager.IsRight2Left? levelHolder.currentLevel.levelNumber+" "+(string)levelWordsText : (string)levelWordsText + " " + levelHolder.currentLevel.levelNumber;
        // Any level type other than the default shows no number.
        if (LevelHolder.levelType != default(LevelType))
        {
            levelNumberText.text = "";
        }

        levelSubjectTect.text = levelHolder.currentLevel.levelName;
    }

    void OnShowWords(params object[] parameters)
    {
        topBoardAnimator.SetInteger("state", 1);
    }

    void OnLevelCompleted(params object[] parameters)
    {
        topBoardAnimator.SetInteger("state", 2);
        StartCoroutine(LevelCompleted());
    }
    void OnGotoNextLevel(params object[] parameters)
    {
        topBoardAnimator.SetInteger("state", 0);
    }

    /// <summary>
    /// Pause does not stop the LevelCompleted coroutine, which still sets state 3 when its wait
    /// ends.
    /// </summary>
    public void Pause()
    {
        topBoardAnimator.enabled = false;
    }

    public void Resume()
    {
        topBoardAnimator.enabled = true;
    }

    IEnumerator LevelCompleted()
    {
        yield return new WaitForSeconds(3);
        topBoardAnimator.SetInteger("state", 3);
    }
}
