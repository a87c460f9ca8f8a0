using Firebase.Analytics;
using GameAnalyticsSDK;
using RTLTMPro;
using UnityEngine;

/// <summary>
/// The rate-us menu: opens once for each solved level listed in the remote rateLevels, asks for
/// one to five stars and goes on to the next level when rated or closed.
/// </summary>
public class RateUs : MonoBehaviour
{
    public RateUs_RemoteConfigData rateUs_data;
    public ButtonManager buttonManager_script;
    public RTLTextMeshPro stars_text;

    private int stars;

    private void OnEnable()
    {
        Button_Star(0);
    }

    /// <summary>
    /// With isCheckOnly the answer is given without using up the offer.
    /// </summary>
    public bool RateUs_Availability(bool isCheckOnly)
    {
        // levelNum_current already points to the next level, so minus one is the level just
        // solved.
        int solvedLevel = StartManager.levelNum_current - 1;
        string key = "RateUs_shown_" + solvedLevel;

        if (rateUs_data.rateLevels == null || !rateUs_data.rateLevels.Contains(solvedLevel) || PlayerPrefs.HasKey(key))
        {
            return false;
        }

        if (!isCheckOnly)
        {
            PlayerPrefs.SetInt(key, 1);
        }

        return true;
    }

    public void Button_Star(int count)
    {
        stars = count;
        stars_text.text = new string('★', stars) + new string('☆', 5 - stars);
    }

    /// <summary>
    /// Without a star chosen the menu stays; rated, it goes back as Close does, into the next level.
    /// </summary>
    public void Button_Rate()
    {
        if (stars == 0)
        {
            Toast.instance.SetData(Toast.ToastEnum.rateSelectStars);
            return;
        }

        Toast.instance.SetData(Toast.ToastEnum.rateDone);

        GameAnalytics.NewDesignEvent("RateUs:" + stars);
        FirebaseAnalytics.LogEvent("RateUs_" + stars);

        buttonManager_script.BackMenu();
    }
}
