/*
 * Handles menu navigation and the shared set of menu buttons. Each MenuClass entry gives a menu's
 * object and the buttons it shows. SetNextMenu fades out the buttons the next menu lacks, fades in
 * its own, switches between main and game music, swaps the menu objects and records the previous
 * menu for BackMenu. ColorController spreads theme colours from a BackgroundInfoClass to every
 * button, to other tagged images, to the two confetti systems and to the stored game title colour.
 * currentMenu starts at main, the first enum value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Every menu that is navigated to needs an entry here, because RestartButtons and ChangeMenu
    /// read the entry Find returns.
    /// </summary>
    [Header("Menu List")] public List<MenuClass> menuList;

    /// <summary>
    /// Each buttonEnum listed by any menu needs an entry here with its controller.
    /// </summary>
    [Header("Button List")] public List<ButtonClass> buttonList;

    /// <summary>
    /// Images that are not buttons but follow theme colours by their colorCondition.
    /// </summary>
    [Header("Other List")] public OtherImageClass[] otherImageList;
    /// <summary>
    /// Confetti_setColor colours indexes 0 and 1.
    /// </summary>
    public ParticleSystem[] confettiParticles;

    /// <summary>
    /// The menu the shop was opened from, which afterShop's Back returns to.
    /// </summary>
    private MenuEnum savedMenu_forAfterShop;
    /// <summary>
    /// Where BackMenu goes from menus that have no fixed back destination.
    /// </summary>
    private MenuEnum lastMenu;
    private MenuEnum currentMenu;


    // ####################################################    independed Set

    public void SetNextMenu(MenuEnum nextMenu)
    {
        // Opening main again still runs and restarts its buttons, while opening any other menu a
        // second time is ignored.
        if (nextMenu == currentMenu && currentMenu != MenuEnum.main)
        {
            return;
        }

        // RestartButtons compares against currentMenu, so it must run before currentMenu is
        // updated below.
        RestartButtons(nextMenu);
        AudioChange_mainMusic(nextMenu);

        // Remembers the menu the shop was opened from, so afterShop can skip back past the shop.
        // Reopened from afterShop, the shop keeps the first one.
        if (nextMenu == MenuEnum.shop && currentMenu != MenuEnum.afterShop)
        {
            savedMenu_forAfterShop = currentMenu;
        }

        // ChangeMenu reads both fields, so they are set before it runs.
        lastMenu = currentMenu;
        currentMenu = nextMenu;

        ChangeMenu();

        // For example, main → shop → afterShop leaves lastMenu as main, so Back from afterShop
        // returns to main rather than to the shop. Entered from any other menu, Back goes to main.
        if (nextMenu == MenuEnum.afterShop)
        {
            lastMenu = lastMenu == MenuEnum.shop ? savedMenu_forAfterShop : MenuEnum.main;
        }
    }

    public void BackMenu()
    {
        // The game end screen ignores Back.
        if (currentMenu == MenuEnum.gameEnd)
        {
            return;
        }

        // These menus have fixed Back destinations: shop goes on to afterShop, and the listed
        // menus go to main. Every other menu returns to lastMenu.
        switch (currentMenu)
        {
            case MenuEnum.shop:
                SetNextMenu(MenuEnum.afterShop);
                return;

            case MenuEnum.background:
            case MenuEnum.invite:
            case MenuEnum.gameStart:
            case MenuEnum.game:
            case MenuEnum.setting:
            case MenuEnum.luckyWheel:
            case MenuEnum.dailyUnlockWithCoin:
                SetNextMenu(MenuEnum.main);
                return;
        }

        // lastMenu holds only one step. For example, after A → B and Back to A, lastMenu is B, so
        // Back from A goes to B again.
        SetNextMenu(lastMenu);
    }

    // ####################################################    Button

    private void RestartButtons(MenuEnum nextMenu)
    {
        // Buttons shared by both menus are not faded out, and AlphaRestart(true) below leaves an
        // almost fully shown one as it is.
        List<buttonEnum> lastButtonsPack = menuList.Find(x => x.menuCondition == currentMenu).buttonConditions;
        List<buttonEnum> nextButtonsPack = menuList.Find(x => x.menuCondition == nextMenu).buttonConditions;

        for (int i = 0; i < lastButtonsPack.Count; i++)
        {
            // An index below 0 means the next menu does not show this button.
            if (nextButtonsPack.FindIndex(x => x == lastButtonsPack[i]) < 0)
                buttonList.Find(x => x.buttonConditions == lastButtonsPack[i]).buttonController_script
                    .AlphaRestart(false);
        }

        // Every button of the next menu is restarted, including ones already shown.
        for (int i = 0; i < nextButtonsPack.Count; i++)
        {
            buttonList.Find(x => x.buttonConditions == nextButtonsPack[i]).buttonController_script.AlphaRestart(true);
        }
    }

    private void ChangeMenu()
    {
        GameObject lastMenuObject = menuList.Find(x => x.menuCondition == lastMenu).menu_object;
        GameObject currentMenuObject = menuList.Find(x => x.menuCondition == currentMenu).menu_object;

        // Two menus that share one object, matched by name, are not toggled, so the object is not
        // hidden and shown again.
        if (lastMenuObject != null && currentMenuObject != null &&
            lastMenuObject.name == currentMenuObject.name)
        {
            Debug.Log("<< menu are the SAME >>");
            return;
        }


        // A menu entry may have no object, and then only its buttons change.
        if (lastMenuObject != null)
        {
            lastMenuObject.SetActive(false);
        }
        else
        {
            Debug.Log("<< last menu object : " + lastMenu + " is EMPTY >>");
        }


        if (currentMenuObject != null)
        {
            currentMenuObject.SetActive(true);
        }
        else
        {
            Debug.Log("<< current menu object : " + currentMenu + " is EMPTY >>");
        }
    }

    // ####################################################     By Touch

    public void Button_openNew(MenuEnum nextMenu)
    {
        SetNextMenu(nextMenu);
    }

    public void BlinkButtons(bool isBlinkIn)
    {
        // Only the current menu's buttons blink. A button whose controller is still active
        // recomputes its alpha every fixed step and overrides this value, while one whose fade-in
        // is done keeps it.
        float blinkAmount = isBlinkIn ? 1 : 0.005f;
        List<buttonEnum> currentButtonsPack = menuList.Find(x => x.menuCondition == currentMenu).buttonConditions;

        for (int i = 0; i < currentButtonsPack.Count; i++)
        {
            buttonList.Find(x => x.buttonConditions == currentButtonsPack[i]).buttonController_script
                .BlinkAlpha(blinkAmount);
        }
    }

    // ####################################################    Color

    public void Color_SetStart(Color basicColor, Color lightColor)
    {
        // Sets every colour at once with no blend: light buttons take lightColor and all others
        // take basicColor.
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].buttonController_script.ColorStart(buttonList[i].colorCondition == colorEnum.light ? lightColor : basicColor);
        }
    }

    /// <summary>
    /// Basic buttons blend to btnMenuColor and light ones to btnGameColor, while gameSelected
    /// buttons keep their colour. Other images change at once, and gameSelected images take
    /// btnGameColor_selected.
    /// </summary>
    public void ColorController(BackgroundInfoClass info)
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            switch (buttonList[i].colorCondition)
            {
                case colorEnum.basic:
                    buttonList[i].buttonController_script.ColorRestart(info.btnMenuColor);
                    break;

                case colorEnum.light:
                    buttonList[i].buttonController_script.ColorRestart(info.btnGameColor);
                    break;
                default:
                    break;
            }
        }

        for (int i = 0; i < otherImageList.Length; i++)
        {
            switch (otherImageList[i].colorCondition)
            {
                case colorEnum.basic:
                    otherImageList[i].image.color = info.btnMenuColor;
                    break;

                case colorEnum.light:
                    otherImageList[i].image.color = info.btnGameColor;
                    break;

                case colorEnum.gameSelected:
                    otherImageList[i].image.color = info.btnGameColor_selected;
                    break;

                default:
                    break;
            }
        }

        Confetti_setColor(info);

        // Stored as an RRGGBB hex string without '#'. Title tiles take it only the next time
        // GameNameCell.SetInfo runs.
        GameNamePack.gameNameColor = ColorUtility.ToHtmlStringRGB(info.btnGameColor);
    }

    private void Confetti_setColor(BackgroundInfoClass info)
    {
        if (confettiParticles.Length != 2)
        {
            Debug.LogError("** check confetti number");
        }

        Gradient gradient = new Gradient();

        // The two keys at 0.5 split the gradient into btnMenuColor and btnGameColor_selected
        // halves with no blend between them, and all alpha keys are 1.
        GradientColorKey[] colorKey = new GradientColorKey[3]
        {
            new GradientColorKey(info.btnMenuColor, 0.5f),
            new GradientColorKey(info.btnGameColor_selected, 0.5f),
            new GradientColorKey(info.btnGameColor_selected, 1f)
        };

        GradientAlphaKey[] alphaKey = new GradientAlphaKey[3]
        {
            new GradientAlphaKey(1, 0.5f),
            new GradientAlphaKey(1, 0.5f),
            new GradientAlphaKey(1, 1f)
        };

        gradient.SetKeys(colorKey, alphaKey);

        ParticleSystem.MainModule mainModuleLeft = confettiParticles[0].main;
        // Assigning through the MainModule copy still applies to the particle system, because
        // Unity's module structs write through to it.
        mainModuleLeft.startColor = new ParticleSystem.MinMaxGradient(gradient);

        ParticleSystem.MainModule mainModuleRight = confettiParticles[1].main;
        mainModuleRight.startColor = new ParticleSystem.MinMaxGradient(gradient);
    }

    // #########################################

    #region Enums

    public enum MenuEnum
    {
        /// <summary>
        /// Menu identities matched against menuList entries.
        /// </summary>
        main,
        shop,
        afterShop,

        background,
        invite,
        levels,
        gameStart,
        game,
        gameEnd,

        setting,
        dailyReward,
        pushReward,
        language,
        rateUs,
        specialPackage,
        themeOffer,

        luckyWheel,

        gameEndDaily,

        tournament,
        newTournamentAlert,
        tournamentReward,

        tournamentStart,
        dailyUnlockWithCoin
    }

    /// <summary>
    /// Button identities that link MenuClass.buttonConditions to ButtonClass entries.
    /// </summary>
    public enum buttonEnum
    {
        start,
        coin,
        levels,
        invite,
        background,

        back,
        setting,
        shuffle,
        topHelp,
        bottomHelp,
        bonusWord,
        language,
        instaStory,
        startDaily,
        gameName,

        tournamentPoints,
        tournamentMain,
        tournamentInfo,
        tournamentStartLevel
    }

    /// <summary>
    /// The theme colour a button or image follows.
    /// </summary>
    public enum colorEnum
    {
        basic,
        light,
        gameSelected
    }

    #endregion Enums

    public MenuEnum ReturnMenuEnum() =>
        currentMenu;

    #region Background Music

    /// <summary>
    /// Music starts as main music, so the first switch happens when gameStart is entered.
    /// </summary>
    private bool isMainMusic = true;

    private void AudioChange_mainMusic(MenuEnum nextMenu)
    {
        // luckyWheel also uses main music. Menus other than main, luckyWheel and gameStart leave
        // the current music playing.
        if (nextMenu == MenuEnum.main || nextMenu == MenuEnum.luckyWheel)
        {
            if (!isMainMusic)
            {
                AudioManager.instance.Audio_change(AudioManager.MusicEnum.music_main);
                isMainMusic = true;
            }

            return;
        }


        if (nextMenu == MenuEnum.gameStart && isMainMusic)
        {
            AudioManager.instance.Audio_change(AudioManager.MusicEnum.music_game);
            isMainMusic = false;
        }
    }

    #endregion Background Music

    #region Iap Start

    public void ActiveButton_solo(buttonEnum targetBtn, bool isShow)
    {
        // Shows or hides one button outside menu changes. The next menu change restarts it
        // according to that menu's own list.
        buttonList.Find(x => x.buttonConditions == targetBtn).buttonController_script.AlphaRestart(isShow);
    }

    #endregion Iap Start
}
