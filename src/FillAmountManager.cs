using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates an Image's fillAmount from a start value to an end value over half a second. When the
/// animation finishes, it reports the end value to a WordsPotMenu on the same object and disables
/// itself, which stops Update.
/// </summary>
public class FillAmountManager : MonoBehaviour
{
    WordsPotMenu wordsPotMenu_script;
    FillAmountManager fillAmountManager_script;

    public Image barImage;

    float time_duration =0.5f;
    float time_start;
    float fillAmount_start;
    float fillAmount_end;

    void Update()
    {
        ChangeFillAmount();
    }

    public void StartData(float fillStart, float fillEnd)
    {
        // The components are looked up on the first StartData call and cached for later calls.
        if(wordsPotMenu_script == null)
        {
            wordsPotMenu_script = GetComponent<WordsPotMenu>();
            fillAmountManager_script = GetComponent<FillAmountManager>();
        }
     
        fillAmount_start = fillStart;
        fillAmount_end = fillEnd;
        time_start= Time.time;
        fillAmountManager_script.enabled = true;
    }


    void ChangeFillAmount()
    {
        float t = (Time.time - time_start) / time_duration;
        // Mathf.Lerp clamps t to 0–1. From 0.2 to 0.6, at 0.25 s t is 0.5 and the fill is 0.4;
        // past 0.5 s it stays at 0.6.
        barImage.fillAmount = Mathf.Lerp(fillAmount_start, fillAmount_end, t);
        if (t > 1)
        {
            wordsPotMenu_script.CheckFillAmount_EndLerp(fillAmount_end);
            fillAmountManager_script.enabled = false;
        }
    }
                                   
}
