/*
 * Retry panel shown after a lost level. Show accepts the energy value and opens the panel, and
 * while it is enabled the tutorial is paused. Close raises the level-exit event and moves on.
 * ExtraTime spends one heart to restart the level, or shows a not-enough-energy toast.
 */
using UnityEngine;

public class RetryPanel : MonoBehaviour
{
    [SerializeField] private EnergyInfo m_EnergyInfo;
    [SerializeField] TutorialManager m_TutorialsManager;
    [SerializeField] private BasicButtons m_Buttons;

    [SerializeField] private LevelHolder m_LevelHolder;

    [SerializeField] private GameEvent lavelExitEvent;
    public I2.Loc.LocalizedString titleString_localize;
    public StartManager m_StartManager;
    public RTLTMPro.RTLTextMeshPro titleText;

    private void Start()
    {
        // Replaces && in the localized title with the level number once, at Start. For example,
        // level 12 puts 12 in place of &&.
        titleText.text = ((string)titleString_localize).Replace("&&", m_LevelHolder.currentLevel.levelNumber.ToString());
    }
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
        m_EnergyInfo.AcceptRealValue();
        gameObject.SetActive(true);
    }

    public void Button_Close()
    {
        lavelExitEvent.Raise();
        gameObject.SetActive(false);
        m_Buttons.Button_goNextMenu();
    }

    public void Button_ExtraTime()
    {
        if (m_EnergyInfo.HasValue(1) == false)
        {
            Toast.instance.SetData(Toast.ToastEnum.notEnoughEnergy, "");
            return;
        }

        // Reserves one heart with PrepareDecreaseValue, then raises the exit event before calling
        // RestartLevel.
        m_EnergyInfo.PrepareDecreaseValue(1);
        gameObject.SetActive(false);
        lavelExitEvent.Raise();
        m_StartManager.RestartLevel();
    }
}
