/*
 * Runs the three help actions (shuffle, top, bottom) and their on-screen badges. Each help index
 * follows HelpEnum order and uses the same slot in countText, coinText and helpCoins. A use spends
 * a free charge stored in PlayerPrefs when one remains, and otherwise spends coins. Shuffle is
 * charged as soon as it is raised, while top and bottom are charged later, when their used events
 * come back, using the index saved in useHelp_int. Instagram and words-pot unlock events are
 * forwarded to their HelpButtonEnable components.
 */
using UnityEngine;
using TMPro;
using RTLTMPro;
using Firebase.Analytics;
using GameAnalyticsSDK;
using static ButtonManager;

public class HelpButtonManager : MonoBehaviour
{
    public CoinInfo coinInfo_script;
    public ButtonManager buttonManager_script;

    public HelpButtonEnable helpButtonEnable_instagramStory_script;
    public HelpButtonEnable helpButtonEnable_wordsPot_script;

    public RTLTextMeshPro[] countText;
    public RTLTextMeshPro[] coinText;

    public HelpButton_RemoteConfigData helpButton_data;
    public Gameplay_RemoteConfigData gameplay_data;

    /// <summary>
    /// Index of the help last requested by Button_help. UseHelp_Event reads it back when a top or
    /// bottom used event fires.
    /// </summary>
    int useHelp_int;
    /// <summary>
    /// Coin price per help index (shuffle, top, bottom). FirstTimeCheck overwrites these values
    /// from remote config.
    /// </summary>
    public int[] helpCoins = new int[3] { 5,2,3 };

    //#########

    public GameEvent topHelp_used_Event;
    public GameEvent bottomHelp_used_Event;

    public GameEvent shuffleEvent;
    public GameEvent topHelpEvent;
    public GameEvent bottomHelpEvent;

    public GameEvent enableInstagramBtn_Event;
    public GameEvent EnableWordsPot_Event;




    [HideInInspector]
    public int helpShuffle_count
    {
        get
        {
            // Until a value has been saved, the free-charge count defaults to the remote config
            // count.
            return PlayerPrefs.GetInt("helpShuffle", helpButton_data.shuffle_Count);
        }
        set
        {
            PlayerPrefs.SetInt("helpShuffle", value);
        }
    }

    [HideInInspector]
    public int helpTop_count
    {
        get
        {
            return PlayerPrefs.GetInt("helpTop", helpButton_data.topHelp_Count);
        }
        set
        {
            PlayerPrefs.SetInt("helpTop", value);
        }
    }

    [HideInInspector]
    public int helpBottom_count
    {
        get
        {
            return PlayerPrefs.GetInt("helpBottom", helpButton_data.bottomHelp_Count);
        }
        set
        {
            PlayerPrefs.SetInt("helpBottom", value);
        }
    }

    //------------------------

    private void OnEnable()
    {
        HelpButton_Start();

        topHelp_used_Event.RegisterListener(UseHelp_Event);
        bottomHelp_used_Event.RegisterListener(UseHelp_Event);

        //instagram share button
        enableInstagramBtn_Event.RegisterListener(BtnActivation_instagramStory);
        EnableWordsPot_Event.RegisterListener(BtnActivatoin_WordsPotEvent);
    }

    private void OnDisable()
    {
        topHelp_used_Event.UnRegisterListener(UseHelp_Event);
        bottomHelp_used_Event.UnRegisterListener(UseHelp_Event);


        //instagram Story button
        enableInstagramBtn_Event.UnRegisterListener(BtnActivation_instagramStory);
        EnableWordsPot_Event.UnRegisterListener(BtnActivatoin_WordsPotEvent);
    }








    private void HelpButton_Start()
    {
        // The loop covers only the first three indices, so countText, coinText and helpCoins need
        // at least three entries. instaStory has no badge here.
        for (int i = 0; i < 3; i++)
        {
            RefreshText(i);
            coinText[i].text = helpCoins[i].ToString();
        }
    }

    private void RefreshText(int targetInt)
    {
        int countValue = 0;

        switch ((HelpEnum)targetInt)
        {
            case HelpEnum.shuffle:
                countValue = helpShuffle_count;
                break;
            case HelpEnum.top:
                countValue = helpTop_count;
                break;
            case HelpEnum.bottom:
                countValue = helpBottom_count;
                break;
        }


        // A positive count shows the count badge and hides the price badge; at zero the price
        // shows instead. With 2 top helps left the badge reads "2"; with 0 left the coin price is
        // shown.
        bool isHide = !(countValue > 0);

        countText[targetInt].transform.parent.gameObject.SetActive(!isHide);
        coinText[targetInt].transform.parent.gameObject.SetActive(isHide);

        if (!isHide)
        {
            countText[targetInt].text = countValue.ToString();
        }
    }

    /// <summary>
    /// changeCount is added as given: a negative value consumes charges and a positive one grants
    /// them, with no bounds applied. The badge is not refreshed here, so RefreshText must follow,
    /// as it does in UseHelp_Done.
    /// </summary>
    public void HelpButton_ChangeCount(int targetInt, int changeCount)
    {
        switch ((HelpEnum)targetInt)
        {

            case HelpEnum.shuffle:

                helpShuffle_count += changeCount;

                break;
            case HelpEnum.top:

                helpTop_count += changeCount;
                break;
            case HelpEnum.bottom:
                helpBottom_count += changeCount;
                break;


        }
    }



    private int HelpCount_Return(int targetInt)
    {
        int countValue = 0;

        switch ((HelpEnum)targetInt)
        {
            case HelpEnum.shuffle:
                {
                    countValue = helpShuffle_count;
                    break;
                }

            case HelpEnum.top:
                {
                    countValue = helpTop_count;
                    break;
                }
            case HelpEnum.bottom:
                {
                    countValue = helpBottom_count;
                    break;
                }
        }

        return countValue;
    }


    public void Button_help(int targetInt)
    {
        // Opens the shop only when there is no free charge and the coins do not cover the price,
        // for example 0 charges, price 5 and 3 coins. With 1 charge left, the help goes ahead
        // whatever the coin balance.
        if ((HelpCount_Return(targetInt) <= 0) && (!coinInfo_script.Coin_isEnough(helpCoins[targetInt])))
        {
            AnalyticEvent_LowCoin();

            buttonManager_script.SetNextMenu(MenuEnum.shop);

            return;
        }


        useHelp_int = targetInt;

        switch ((HelpEnum)targetInt)
        {
            case HelpEnum.shuffle:
                shuffleEvent.Raise();
                // Shuffle has no confirmation event, so it is charged immediately after
                // shuffleEvent is raised.
                UseHelp_Done(useHelp_int);
                AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_shuffleBtn);
                break;
            case HelpEnum.top:
                // Top and bottom are not charged here. Payment happens in UseHelp_Event once the
                // matching used event is raised.
                topHelpEvent.Raise();
                break;
            case HelpEnum.bottom:
                bottomHelpEvent.Raise();
                break;
            case HelpEnum.instaStory:
                break;
        }
    }

    private void UseHelp_Event(params object[] param)
    {
        UseHelp_Done(useHelp_int);
    }

    private void UseHelp_Done(int targetInt)
    {
        // Free charges are used before coins. With 1 charge left, the count drops to 0 and no
        // coins are spent; with 0 charges, the price from helpCoins is deducted.
        if (HelpCount_Return(targetInt) > 0)
        {
            HelpButton_ChangeCount(targetInt, -1);
        }
        else
        {
            coinInfo_script.Coin_ChangeInstant(-helpCoins[targetInt]);
        }

        AnalyticEvent_UseHelp(targetInt);

        RefreshText(targetInt);
    }











    private void AnalyticEvent_UseHelp(int targetInt)
    {
        // Cases 0 to 2 follow HelpEnum order; any other index logs nothing.
        switch (targetInt)
        {

            case 0:
                {
                    GameAnalytics.NewDesignEvent("help:shuffle:" + StartManager.levelNum_current.ToString());
                    FirebaseAnalytics.LogEvent("shuffle");
                    break;
                }
            case 1:
                {
                    GameAnalytics.NewDesignEvent("help:topHelp:" + StartManager.levelNum_current.ToString());
                    FirebaseAnalytics.LogEvent("topHelp");
                    break;
                }
            case 2:
                {
                    GameAnalytics.NewDesignEvent("help:bottomHelp:" + StartManager.levelNum_current.ToString());
                    FirebaseAnalytics.LogEvent("bottomHelp");
                    break;
                }

        }




    }

    private void AnalyticEvent_LowCoin()
    {
        GameAnalytics.NewDesignEvent("ShopOpen_lowCoin");
        FirebaseAnalytics.LogEvent("ShopOpen_lowCoin");
    }

    #region First Time


    /// <summary>
    /// Prices are applied right away from the current data and again, with their texts, once the
    /// remote fetch completes.
    /// </summary>
    public void FirstTimeCheck()
    {
        helpCoins[0] = helpButton_data.shuffle_Coin;
        helpCoins[1] = helpButton_data.topHelp_Coin;
        helpCoins[2] = helpButton_data.bottomHelp_Coin;

        helpButton_data.dataAfterFetch((HelpButton_Remote data) =>
        {
            helpCoins[0] = helpButton_data.shuffle_Coin;
            helpCoins[1] = helpButton_data.topHelp_Coin;
            helpCoins[2] = helpButton_data.bottomHelp_Coin;
            HelpButton_Start();
        });
    }
    #endregion








    //Instagram and Words Pot Buttons Events
    void BtnActivation_instagramStory(params object[] param)
    {
        // Called through enableInstagramBtn_Event; the target component checks for itself whether
        // its button is hidden.
        helpButtonEnable_instagramStory_script.SetEnable_instagramStoryEvent();
    }

    void BtnActivatoin_WordsPotEvent(params object[] param)
    {
        helpButtonEnable_wordsPot_script.SetEnable_wordsPotEvent();
    }





    public enum HelpEnum
    {
        shuffle,
        top,
        bottom,
        instaStory,

    }

}
