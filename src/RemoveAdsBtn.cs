/*
 * Shop button for the no-ads pack. It fills its name and price from the data given to SetData and
 * sends the pack to the ShopManager on click. It hides itself once AdManager.NoAdsHasBought is
 * true, which it checks whenever it is enabled and whenever the application gains or loses focus.
 */
using UnityEngine;
using I2.Loc;
using RTLTMPro;
using UnityEngine.UI;

public class RemoveAdsBtn : MonoBehaviour
{
    ShopManager shopManager_script;

    public RTLTextMeshPro PackNameText, priceText;
    public Text priceText_Global;
    public LocalizedString currency_localize;

    string categoryName = "UISheet/";

    ShopNoAdsClass packInfo;
    int listIndex;

    public void OnEnable()
    {
        if (AdManager.NoAdsHasBought)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetData(ShopManager mangerScript, ShopNoAdsClass data, int listIndex)
    {
        shopManager_script = mangerScript;
        packInfo = data;
        this.listIndex = listIndex;

        // A null or empty label shows a single space.
        PackNameText.text = !string.IsNullOrEmpty(packInfo.label) ? new LocalizedString(categoryName + packInfo.label).ToString() : " ";

        SetPriceText();
    }
    void OnApplicationFocus(bool focus)
    {
        if (AdManager.NoAdsHasBought)
        {
            gameObject.SetActive(false);
        }
    }
    private void SetPriceText()
    {
        if (shopManager_script.store_data.isNativeShow)
        {
            // A native price combines the localized currency with the numeric price and hides the
            // global price text.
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
        // Matches the heart pack's selection, except that a 0 stands in the position where that
        // button passes its duration.
        selectedPack_Class selectedShop = new selectedPack_Class(packInfo.packName, listIndex, Vector3.zero, packInfo.price, packInfo.priceGlobal, packInfo.priceGlobalString, 0, 0, 0, 0,0, " ");
        shopManager_script.SelectedPack_SelectedIndex(selectedShop);
    }
}
