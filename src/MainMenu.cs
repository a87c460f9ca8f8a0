using System.Collections;
using UnityEngine;
using ValtaNo.Tournament;

/// <summary>
/// Counts the launches and runs the start-up checks: help prices, the Instagram sticker, then at
/// most one pop-up (a push reward, an invite reward or the first-time invite code, else a finished
/// tournament's reward, else a special package).
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static int appOpen_counter;

    public ButtonManager buttonManager_script;
    public HelpButtonManager helpButtonManager_script;
    public InstagramManager instagramManager_script;
    public SpecialPackageMenu specialPackageMenu_script;
    public MsgMenu msgMenu_script;
    public TournamentRewardDialogManager tournamentRewardDialog_script;

    /// <summary>
    /// The special package waits this long at most for the store to be fetched.
    /// </summary>
    public float storeWait_duration = 10;

    private void Start()
    {
        appOpen_counter = PlayerPrefs.GetInt("appOpen_counter", 0) + 1;
        PlayerPrefs.SetInt("appOpen_counter", appOpen_counter);

        helpButtonManager_script.FirstTimeCheck();
        instagramManager_script.helpButton_data.dataAfterFetch(StickerCheck);

        StartCoroutine(StartMenus_check());
    }

    /// <summary>
    /// The sticker's URL is read once, when the first remote values are applied (within 0.2s).
    /// </summary>
    private void StickerCheck(HelpButton_Remote data)
    {
        instagramManager_script.helpButton_data.removeFromFetch(StickerCheck);
        instagramManager_script.FirstTimeCheck(this);
    }

    /// <summary>
    /// A push message can arrive at any time; its reward opens once the player is on the main menu.
    /// </summary>
    private void Update()
    {
        if (isMainMenu() && PushReward_check())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.pushReward);
        }
    }

    private IEnumerator StartMenus_check()
    {
        if (PushReward_check() || msgMenu_script.Msg_CheckInviteReward() || msgMenu_script.Msg_CheckFirstComeToApp())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.pushReward);
            yield break;
        }

        float startTime = Time.time;
        MarketCenter marketCenter = specialPackageMenu_script.shopManager_script.marketCenter_script;
        while (!marketCenter.isStoreFetched() && Time.time - startTime < storeWait_duration)
        {
            yield return null;
        }

        if (isMainMenu() && tournamentRewardDialog_script.CanShow())
        {
            tournamentRewardDialog_script.tournamentDataSource.ResultShown = true;
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.tournamentReward);
        }
        else if (isMainMenu() && specialPackageMenu_script.FirstTimeCheck())
        {
            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.specialPackage);
        }
    }

    /// <summary>
    /// The pending reward is cleared once checked, so it shows once (and one that fails, never).
    /// </summary>
    private bool PushReward_check()
    {
        try
        {
            return msgMenu_script.Msg_CheckAvailablePushReward();
        }
        finally
        {
            MsgMenu.pushReward = null;
        }
    }

    private bool isMainMenu() =>
        buttonManager_script.ReturnMenuEnum() == ButtonManager.MenuEnum.main;
}
