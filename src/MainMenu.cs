using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the launches and runs the start-up checks: help prices, the Instagram sticker, then at
/// most one pop-up (a push reward, an invite reward or the first-time invite code, else a special
/// package).
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static int appOpen_counter;

    public ButtonManager buttonManager_script;
    public HelpButtonManager helpButtonManager_script;
    public InstagramManager instagramManager_script;
    public SpecialPackageMenu specialPackageMenu_script;
    public MsgMenu msgMenu_script;

    /// <summary>
    /// The special package waits this long at most for the store to be fetched.
    /// </summary>
    public float storeWait_duration = 10;

    private bool isStartChecked = false;

    private void Start()
    {
        appOpen_counter = PlayerPrefs.GetInt("appOpen_counter", 0) + 1;
        PlayerPrefs.SetInt("appOpen_counter", appOpen_counter);

        helpButtonManager_script.FirstTimeCheck();
        instagramManager_script.FirstTimeCheck(this);

        StartCoroutine(StartMenus_check());
    }

    /// <summary>
    /// A push message can arrive at any time; its reward opens once the player is on the main menu.
    /// </summary>
    private void Update()
    {
        if (isStartChecked && MsgMenu.pushReward != null && isMainMenu() && PushReward_check())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.pushReward);
        }
    }

    private IEnumerator StartMenus_check()
    {
        if (PushReward_check() || msgMenu_script.Msg_CheckInviteReward() || msgMenu_script.Msg_CheckFirstComeToApp())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.pushReward);
            isStartChecked = true;
            yield break;
        }

        float startTime = Time.time;
        MarketCenter marketCenter = specialPackageMenu_script.shopManager_script.marketCenter_script;
        while (!marketCenter.isStoreFetched() && Time.time - startTime < storeWait_duration)
        {
            yield return null;
        }

        if (isMainMenu() && specialPackageMenu_script.FirstTimeCheck())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.specialPackage);
        }
        isStartChecked = true;
    }

    /// <summary>
    /// The pending reward is cleared once its pop-up is set, so it shows once.
    /// </summary>
    private bool PushReward_check()
    {
        if (!msgMenu_script.Msg_CheckAvailablePushReward())
            return false;

        MsgMenu.pushReward = null;
        return true;
    }

    private bool isMainMenu() =>
        buttonManager_script.ReturnMenuEnum() == ButtonManager.MenuEnum.main;
}
