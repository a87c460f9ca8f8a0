using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift bar of the end screen: each newly solved level fills one step of levelsPerGift, and a
/// full bar gives giftCoin coins and starts over.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public CoinInfo coinInfo_script;
    public Image bar_image;
    public RTLTextMeshPro progress_text;

    public int levelsPerGift = 5;
    public int giftCoin = 50;

    float time_duration = 0.5f;
    float time_start;
    float fillAmount_start;
    float fillAmount_end;
    bool isMoving;

    public void SetPos_start()
    {
        isMoving = false;
        bar_image.fillAmount = 0;
    }

    public void ObjectActivation(bool activeBool)
    {
        gameObject.SetActive(activeBool);
    }

    /// <summary>
    /// With five levels a gift, level 7 moves the bar from 1/5 to 2/5 and level 10 fills it.
    /// </summary>
    public void SetData(int solvedLevel)
    {
        int step = (solvedLevel - 1) % levelsPerGift + 1;

        fillAmount_start = (float)(step - 1) / levelsPerGift;
        fillAmount_end = (float)step / levelsPerGift;

        isMoving = false;
        bar_image.fillAmount = fillAmount_start;
        progress_text.text = step + "/" + levelsPerGift;
    }

    public void StartMovement()
    {
        time_start = Time.time;
        isMoving = true;
    }

    void Update()
    {
        if (!isMoving)
            return;

        float t = Mathf.Min(1, (Time.time - time_start) / time_duration);
        bar_image.fillAmount = Mathf.Lerp(fillAmount_start, fillAmount_end, t);

        if (t >= 1)
        {
            isMoving = false;

            if (fillAmount_end >= 1)
            {
                coinInfo_script.Coin_IncreaseSplash(bar_image.transform.position, giftCoin);
            }
        }
    }
}
