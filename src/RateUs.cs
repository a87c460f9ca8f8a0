using UnityEngine;

/// <summary>
/// Decides when the rate-us menu opens: once for each solved level listed in the remote
/// rateLevels.
/// </summary>
public class RateUs : MonoBehaviour
{
    public RateUs_RemoteConfigData rateUs_data;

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
}
