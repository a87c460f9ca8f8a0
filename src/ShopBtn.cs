/*
 * Fills one shop pack button from a ShopClass entry and passes a tap back to the ShopManager.
 * SetData must run first, because it stores the manager, the pack and the list position that
 * SetPriceText and Button_ShopPack read. It also fills the name, price and coin texts, and on big
 * packs the shuffle and help counts and the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using I2.Loc;

public class ShopBtn : MonoBehaviour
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

    public LocalizedString currency_localize;
    ShopClass packInfo;
    int listIndex;

    string categoryName = "UISheet/";

    public void SetData(ShopManager mangerScript, ShopClass data, int listIndex, Sprite coinPackSprite)
    {
        shopManager_script = mangerScript;
        packInfo = data;
        this.listIndex = listIndex;
        // An empty or null label shows a single space; any other label is looked up under the
        // UISheet/ category, so label X becomes key UISheet/X.
        PackNameText.text = (!string.IsNullOrEmpty(packInfo.label) ? new LocalizedString(categoryName + packInfo.label).ToString() : " ");

        SetPriceText();

        coinText.text = packInfo.coin.ToString();
        if (packInfo.isBigPack)
        {
            shuffleText.text = packInfo.shuffle.ToString();
            topHelpText.text = packInfo.topHelp.ToString();
            bottomHelpText.text = packInfo.bottomHelp.ToString();
            coinPackImage.sprite = coinPackSprite;
        }
    }

    void SetPriceText()
    {
        // With native prices, the localized currency and the price go into the RTL text and the
        // global text is hidden. Otherwise only the global text is filled, and the RTL price text
        // is left untouched.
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

    public void Button_ShopPack()
    {
        // The selection carries coinText's current world position along with the pack's prices and
        // counts.
        selectedPack_Class info = new selectedPack_Class(packInfo.packName, listIndex, coinText.transform.position,
            packInfo.price, packInfo.priceGlobal, packInfo.priceGlobalString, packInfo.coin, packInfo.shuffle, packInfo.topHelp, packInfo.bottomHelp);

        shopManager_script.SelectedPack_SelectedIndex(info);
    }
}
