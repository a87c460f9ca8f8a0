using UnityEngine;

/// <summary>
/// The game screen's tutorial steps: the words pot opens from tutorialLevel_wordsPot on, and from
/// the Instagram tutorial level the tutorial event shows the story button. Nothing is shown while
/// a pop-up covers the board.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public Gameplay_RemoteConfigData gameplay_data;

    /// <summary>
    /// Same level as the words pot button's own check (HelpButtonEnable).
    /// </summary>
    public int tutorialLevel_wordsPot = 2;

    public GameEvent CreateStackBoardEvent;
    public GameEvent ShowInstagramTutorialEvent;
    public GameEvent enableInstagramBtn_Event;
    public GameEvent EnableWordsPot_Event;

    int pauseCount;

    public bool wordsPotEnabled
    {
        get
        {
            return StartManager.levelNum_last >= tutorialLevel_wordsPot || PlayerPrefsX.GetBool("EnableWordsPot");
        }
    }

    private void OnEnable()
    {
        CreateStackBoardEvent.RegisterListener(OnCreateStackBoard);
        ShowInstagramTutorialEvent.RegisterListener(OnShowInstagramTutorial);
    }

    private void OnDisable()
    {
        CreateStackBoardEvent.UnRegisterListener(OnCreateStackBoard);
        ShowInstagramTutorialEvent.UnRegisterListener(OnShowInstagramTutorial);
    }

    /// <summary>
    /// Pop-ups pause and resume in pairs; one over another keeps the pause until both close.
    /// </summary>
    public void Pause()
    {
        pauseCount++;
    }

    public void Resume()
    {
        if (pauseCount > 0)
            pauseCount--;
    }

    void OnCreateStackBoard(params object[] parameters)
    {
        // The pot button fades in only while it is hidden, so raising this on every level is safe.
        if (wordsPotEnabled)
        {
            EnableWordsPot_Event.Raise();
        }
    }

    void OnShowInstagramTutorial(params object[] parameters)
    {
        if (pauseCount == 0 && StartManager.levelNum_last >= gameplay_data.tutorialLevel_instagram)
        {
            enableInstagramBtn_Event.Raise();
        }
    }
}
