/*
 * Shows one timed special pack as a button, either in the shop list or in the special package
 * menu, and forwards a tap to ShopManager as a selectedPack_Class. SetData decides whether the
 * button is visible, fetches the pack's effective start date from SpecialPackageMenu and fills the
 * texts. FixedUpdate then refreshes a countdown built from that start date and the duration. The
 * pack stays shown only inside its time window and while it has not been bought.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using I2.Loc;
using System;

public class SpecialPackageBtn : MonoBehaviour
{
    ShopManager shopManager_script;

    public RTLTextMeshPro PackNameText;
    public RTLTextMeshPro priceText;
    public Text priceText_Global;

    public RTLTextMeshPro coinText;

    [Header("Big Button")]
    public RTLTextMeshPro shuffleText;
    public RTLTextMeshPro topHelpText;
    public RTLTextMeshPro bottomHelpText;
    public Image coinPackImage;


    public RTLTextMeshPro timerText;
    public LocalizedString timerLimit_string;
    public LocalizedString timerDays_string;
    public LocalizedString timerHours_string;
    public LocalizedString timerMinutes_string;
    public LocalizedString timerSeconds_string;

    ShopManager.PackTypeEnum packType;
    public LocalizedString currency_localize;
    SpecialPackageClass packInfo;
    int listIndex;
    public bool isSpecialMenu;

    public Transform pricePos_mid;
    public Transform coinPos_mid;

    /// <summary>
    /// Counts fixed steps. The countdown text is first written when this reaches 20 and is then
    /// rewritten on every later step.
    /// </summary>
    int updateLimit;

    void FixedUpdate()
    {
        updateLimit++;
        if (updateLimit < 20)
            return;

        TimerConroller(packInfo.startDate, packInfo.duration);
    }

    /// <summary>
    /// Re-checks the bought flag each time the button reappears, so a pack bought since it was last
    /// shown gets hidden. Before SetData there is no pack to check.
    /// </summary>
    void OnEnable()
    {
        if (packInfo != null)
        {
            if (shopManager_script.specialPackageMenu_script.SpecialPackage_BuyArchive(packInfo.id, false))
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The button is hidden, and left without data, when the pack is already bought. It is also
    /// hidden when the pack was never activated and the button is in the shop list.
    /// SpecialMenu_start clears isShopMenu first, so the menu skips the activation test.
    /// </summary>
    public void SetData(ShopManager mangerScript, SpecialPackageClass data, int listIndex, Sprite coinPackSprite)
    {
        shopManager_script = mangerScript;

        if ((!shopManager_script.specialPackageMenu_script.SpecialPackage_isActivated(data.id).isActive && isShopMenu) ||
            shopManager_script.specialPackageMenu_script.SpecialPackage_BuyArchive(data.id, false))
        {
            gameObject.SetActive(false);
            return;
        }

        packInfo = data;
        // Replaces the config start date. Special packs keep theirs and are stored as activated,
        // early packs use the time they were first set up, and other types get a date far in the
        // past.
        packInfo.startDate = shopManager_script.specialPackageMenu_script.SpecialPackage_StartDate(packInfo.id, packInfo.duration, packInfo.type, packInfo.startDate);
        this.listIndex = listIndex;
        // A non-empty label is looked up as a localization term under categoryName; an empty label
        // shows a single space.
        PackNameText.text = (!string.IsNullOrEmpty(packInfo.label) ? new LocalizedString(categoryName + packInfo.label).ToString() : " ");


        SetPriceText();

        coinText.text = packInfo.coin.ToString();
        // Help counts and the pack sprite are filled only on the big layout.
        if (packInfo.isBigPack)
        {
            shuffleText.text = packInfo.shuffle.ToString();
            topHelpText.text = packInfo.topHelp.ToString();
            bottomHelpText.text = packInfo.bottomHelp.ToString();
            coinPackImage.sprite = coinPackSprite;
        }


        packType = SetPackType(packInfo.type);
        // Final visibility comes from the time window check.
        gameObject.SetActive(Timer_CheckActivation(packInfo.startDate, packInfo.duration));
    }

    /// <summary>
    /// For the native store: the localized currency name followed by the numeric price, with the
    /// global price text hidden. Otherwise the preformatted global price string is shown.
    /// </summary>
    void SetPriceText()
    {
        if (shopManager_script.store_data.isNativeShow)
        {

            priceText.text = (currency_localize + " " + packInfo.price);
            priceText.enabled = true;
            priceText.GetComponent<Localize>().enabled = true;
            priceText_Global.gameObject.SetActive(false);
        }
        else
        {

            priceText_Global.text = packInfo.priceGlobalString;
        }
    }


    /// <summary>
    /// coinText's world position is sent as the origin for the coin splash.
    /// </summary>
    public void Button_ShopPack()
    {
        selectedPack_Class info = new selectedPack_Class(packInfo.packName, listIndex, coinText.transform.position,
            packInfo.price, packInfo.priceGlobal, packInfo.priceGlobalString, packInfo.coin, packInfo.shuffle, packInfo.topHelp, packInfo.bottomHelp, packInfo.id);

        shopManager_script.SelectedPack_SelectedIndex(info);
    }

    /// <summary>
    /// Only the exact strings "special" and "early" are recognised; anything else, including null,
    /// maps to error.
    /// </summary>
    public ShopManager.PackTypeEnum SetPackType(string typeString)
    {
        ShopManager.PackTypeEnum type = ShopManager.PackTypeEnum.none;
        switch (typeString)
        {
            case "special":
                type = ShopManager.PackTypeEnum.special;
                break;
            case "early":
                type = ShopManager.PackTypeEnum.early;
                break;
            default:
                type = ShopManager.PackTypeEnum.error;
                break;
        }
        return type;
    }

    public bool PackageActivation()
    {
        return Timer_CheckActivation(packInfo.startDate, packInfo.duration);
    }

    /// <summary>
    /// True only strictly inside the window. With a duration of 24, a pack started 2 hours ago is
    /// active; one started 25 hours ago, or one whose start lies in the future, is not.
    /// </summary>
    bool Timer_CheckActivation(DateTime startDate, int duration)
    {
        TimeSpan diff = (DateTime.Now - startDate);
        return (diff.TotalHours < duration && diff.TotalHours > 0);
    }

    /// <summary>
    /// Remaining time is duration hours plus the negative time since start, clamped at zero: a
    /// duration of 24 started 1.5 hours ago leaves 22:30:00. Days, hours and minutes equal to zero
    /// are left out, and seconds always appear. Right-to-left languages get the parts in reverse
    /// order.
    /// </summary>
    void TimerConroller(DateTime startDate, int duration)
    {
        TimeSpan closeDate = new TimeSpan(duration, 0, 0) + (startDate - DateTime.Now);

        if (closeDate.TotalSeconds < 0)
        {
            closeDate = new TimeSpan(0, 0, 0);
        }

        timerText.text = LocalizationManager.IsRight2Left ?
        timerSeconds_string + " " + closeDate.Seconds + " " +
        (closeDate.Minutes > 0 ? (timerMinutes_string + " " + closeDate.Minutes + " ") : "") +
        (closeDate.Hours > 0 ? (timerHours_string + " " + closeDate.Hours + " ") : "") +
        (closeDate.Days > 0 ? (timerDays_string + " " + closeDate.Days + " ") : "") +
        " : " + timerLimit_string

        : timerLimit_string + " : " +
        (closeDate.Days > 0 ? " " + closeDate.Days + " " + timerDays_string : "") +
        (closeDate.Hours > 0 ? (" " + closeDate.Hours + " " + timerHours_string) : "") +
        (closeDate.Minutes > 0 ? " " + closeDate.Minutes + " " + timerMinutes_string : "") + " " + closeDate.Seconds + " " + timerSeconds_string;
    }


    /// <summary>
    /// Prefix for the localization terms of pack labels.
    /// </summary>
    string categoryName = "UISheet/";

    /// <summary>
    /// isShopMenu must be false before SetData runs, and the price is moved to its middle anchor
    /// first. Small packs also center the coin count and hide the three help rows.
    /// </summary>
    public void SpecialMenu_start(ShopManager mangerScript, SpecialPackageClass specialPackageInfo, int listIndex)
    {
        isShopMenu = false;
        priceText.transform.parent.position = pricePos_mid.position;
        SetData(mangerScript, specialPackageInfo, listIndex, mangerScript.SetSprite_CoinPack(specialPackageInfo.spriteIndex));
        if (!specialPackageInfo.isBigPack)
        {
            coinText.transform.parent.position = coinPos_mid.position;
            shuffleText.transform.parent.gameObject.SetActive(false);
            topHelpText.transform.parent.gameObject.SetActive(false);
            bottomHelpText.transform.parent.gameObject.SetActive(false);
        }
    }


	/// <summary>
	/// True for buttons in the shop list; only SpecialMenu_start clears it.
	/// </summary>
	bool isShopMenu = true;
}
