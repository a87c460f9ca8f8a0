/*
 * Energy-lost panel. Show opens it and pauses the top panel, and enabling it pauses the tutorial
 * until it is disabled. Close resumes the top panel and goes back. ExtraTime accepts the energy
 * value, resumes the top panel, raises the level-exit event, hides the panel and moves to the next
 * menu.
 */
using UnityEngine;

public class EnergyLostPanel : MonoBehaviour
{
    [SerializeField] private EnergyInfo m_EnergyInfo;
    [SerializeField] TutorialManager m_TutorialsManager;
    [SerializeField] private BasicButtons m_Buttons;
    [SerializeField] private GameEvent lavelExitEvent;
    [SerializeField] private TopPanelController m_topPanel;

    private void OnEnable()
    {
        m_TutorialsManager.Pause();
    }
    private void OnDisable()
    {
        m_TutorialsManager.Resume();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        m_topPanel.Pause();
    }

    public void Button_Close()
    {
        m_topPanel.Resume();
        m_Buttons.Button_goBackMenu();
    }

    public void Button_ExtraTime()
    {
        m_EnergyInfo.AcceptRealValue();
        m_topPanel.Resume();
        lavelExitEvent.Raise();
        gameObject.SetActive(false);
        m_Buttons.Button_goNextMenu();
    }
}
