/*
 * Heart-refill panel. While it is enabled it pauses the tutorial, shows one icon per current heart
 * and prices the missing hearts at 25 coins each, and Update keeps the refill timer text current.
 * Buying checks the coin balance, then either pays, fills the energy and leaves the panel, or
 * sends the player to the shop when coins are short.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyEnergyPanel : MonoBehaviour
{
    public CoinInfo coinInfo_script;

    [SerializeField] EnergyInfo m_EnergyInfo;
    [SerializeField] TutorialManager m_TutorialsManager;

    public ButtonManager buttonManager_script;

    [SerializeField] private BasicButtons m_Buttons;
    [SerializeField] private GameEvent lavelExitEvent;

    [SerializeField] private TopPanelController m_topPanel;

    [SerializeField] private List<GameObject> m_HeartsObjects;
    public RTLTMPro.RTLTextMeshPro extraHeartsText, coinsText, timerText;


    private void OnEnable()
    {
        m_TutorialsManager.Pause();
        for (int i = 0; i < m_HeartsObjects.Count; i++)
        {
            // Icon i is on when i < CurrentValue, so with 3 hearts icons 0 to 2 show and the rest
            // hide.
            m_HeartsObjects[i].SetActive(m_EnergyInfo.CurrentValue - 1 >= i);
        }
        int missingHearts = m_EnergyInfo.MaxValue - m_EnergyInfo.CurrentValue;
        extraHeartsText.text = string.Format("+{0}", missingHearts);
        // With MaxValue 5 and CurrentValue 3, this shows +2 and 50.
        coinsText.text = string.Format("{0}", missingHearts * 25);
    }
    void Update()
    {
        timerText.text = m_EnergyInfo.TimeString;
    }

    private void OnDisable()
    {
        m_TutorialsManager.Resume();
    }

    public void Button_Close()
    {
        m_topPanel.Resume();
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.main);
    }

    public void Button_Buy()
    {
        // A full bar closes the panel without charging.
        if (m_EnergyInfo.IsFull)
        {
            Button_Close();
            return;
        }
        int missingHearts = m_EnergyInfo.MaxValue - m_EnergyInfo.CurrentValue;
        bool enoughMoney = coinInfo_script.Coin_isEnough(25 * missingHearts);
        if (enoughMoney == false)
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.shop);
            return;
        }

        // Coins are paid only after the balance check, then the missing hearts are added.
        coinInfo_script.Coin_ChangeInstant(-25 * missingHearts);
        m_EnergyInfo.IncreaseValue(missingHearts);
        m_Buttons.Button_goBackMenu();
    }
}
