/*
 * Shop button for one heart pack. SetData stores the manager, pack data and list index and fills
 * the localized name, duration and price texts, and Button_ShopPack sends the pack to the
 * ShopManager. SetData must run before the button is clicked, because the click reads the stored
 * pack.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using RTLTMPro;

public class HeartsShopBtn : MonoBehaviour
{
    ShopManager shopManager_script;

    public RTLTextMeshPro PackNameText, priceText, energyDurationTxt;

    public Text priceText_Global;
    public LocalizedString currency_localize;

    string categoryName = "UISheet/";

    ShopHeartClass packInfo;
    int listIndex;

    public void SetData(ShopManager mangerScript, ShopHeartClass data, int listIndex)
    {
        shopManager_script = mangerScript;
        packInfo = data;
        this.listIndex = listIndex;

        // duration is divided by 60 with integer division, so 1800 gives the key UISheet/Mins_30
        // and 90 gives UISheet/Mins_1.
        energyDurationTxt.text = new LocalizedString(categoryName + string.Format("Mins_{0}", packInfo.duration / 60)).ToString();

        // A null or empty label shows a single space.
        PackNameText.text = !string.IsNullOrEmpty(packInfo.label) ? new LocalizedString(categoryName + packInfo.label).ToString() : " ";

        SetPriceText();
    }
    private void SetPriceText()
    {
        // A native store price shows the localized currency and the numeric price in the RTL text
        // and hides the global text. Otherwise only the global price string is set.
        if (shopManager_script.store_data.isNativeShow)
        {
            priceText.text = (string)currency_localize + " " + packInfo.price;
            priceText.GetComponent<RTLTextMeshPro>().enabled = true;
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
        selectedPack_Class selectedShop = new selectedPack_Class(packInfo.packName, listIndex, Vector3.zero, packInfo.price, packInfo.priceGlobal, packInfo.priceGlobalString, 0, 0, packInfo.duration, 0,0, " ");
        shopManager_script.SelectedPack_SelectedIndex(selectedShop);
    }
}
