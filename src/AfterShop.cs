/*
 * Shows the ad offer that follows the shop. Once the remote ad data is fetched, its reward amount
 * fills the coin label. The localized body text gets its line breaks, and the button asks the ad
 * manager for a rewarded coin ad tagged with the afterShop menu.
 */
using UnityEngine;

public class AfterShop : MonoBehaviour
{
    public AdManager adManager_script;
    public Ad_RemoteConfigData ad_data;

    public I2.Loc.LocalizedString contentString_localize;
    public RTLTMPro.RTLTextMeshPro contentText;
    public RTLTMPro.RTLTextMeshPro coinText;

    #region Start

    private void Start()
    {
        ad_data.dataAfterFetch(data => { SetAdReward(ad_data.rewardCoin); });
        // Each "(1)" in the localized text marks a line break.
        contentText.text = contentString_localize.ToString().Replace("(1)", "\n");
    }

    #endregion Start

    #region Coin & Text

    public void SetAdReward(int adCoin)
    {
        coinText.text = "+" + adCoin;
    }

    public void SetText(string textString)
    {
        coinText.text = textString;
    }

    #endregion Coin & Text

    #region Touch

    public void Button_ShowAd()
    {
        adManager_script.ShowAd_GetInfo(DailyReward.RewardEnum.coin, ad_data.rewardCoin, Vector3.zero,
            RewardAd.RewardMenuEnum.afterShop);
    }

    #endregion Touch
}
