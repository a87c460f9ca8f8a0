/*
 * Counts words found toward a words pot and pays coins each time the pot fills. The found count
 * and the loop number are saved in PlayerPrefs. The loop picks a tier from wordsPotInfo, which
 * sets the pot size and the reward. Each wordPot_event adds one word and animates the circle bar
 * through FillAmountManager. When CheckFillAmount_EndLerp receives a final fill of 1 or more, it
 * pays out and loads the next tier. A toggleable menu lists the level's found words using pooled
 * text objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using I2.Loc;

public class WordsPotMenu : MonoBehaviour
{
    //start some important variables------------------
    public CoinInfo coinInfo_script;
    public FillAmountManager fillAmountManager_script;
    public GameEvent wordPot_event;
    public WordsPotHolder wordsPot_script;

    public GameObject wordPotMenu_object;
    public Image progressBar_image;
    public Image circleBar_image;

    private int foundedCount_max;
    private bool isLastLevel;

    public List<WordsPotClass> wordsPotInfo;

    WordsPotClass wordsPotInfo_currentLevel = new WordsPotClass();
    //end some important Variables-------------------

    //start main pref--------------------------------
    [Header("Menu")]
    public RTLTextMeshPro coin_text;
    /// <summary>
    /// How many list entries were shown last time, so Menu_setList knows how many stale entries to
    /// hide.
    /// </summary>
    private int lastShow_Count; // for setting words pot menu script

    int foundedCount_current
    {
        get
        {
            return PlayerPrefs.GetInt("foundedCount_current");
        }
        set
        {
            PlayerPrefs.SetInt("foundedCount_current", value);
        }
    }


    int SaveData_lastLevel_Num
    {
        get
        {
            return PlayerPrefs.GetInt("SaveData_lastLevel_Num");
        }
        set
        {
            PlayerPrefs.SetInt("SaveData_lastLevel_Num", value);
        }
    }
    //end-----------------------------------------------


    //start pref--------------------------------------
    int loopNum_current
    {
        get
        {
            return PlayerPrefs.GetInt("loopNum_current");
        }
        set
        {
            PlayerPrefs.SetInt("loopNum_current", value);
        }
    }

    //end-----------------------------------------------



    //####################################
    [Header("Pref")]
    public Transform listParent;
    public GameObject wordPref;



    //------------------------------

    private void OnEnable()
    {
        // Takes the last tier whose loopNum is at most the saved loop, so wordsPotInfo needs
        // ascending loopNum order and at least one matching entry. With tiers 0, 3 and 6 and loop
        // 4, tier 3 is chosen.
        wordsPotInfo_currentLevel = wordsPotInfo.FindLast(x => x.loopNum <= loopNum_current);

        foundedCount_max = wordsPotInfo_currentLevel.potMax;

        wordPot_event.RegisterListener(WordPot_increase);

        StartInfo();
    }



    private void OnDisable()
    {
        wordPot_event.UnRegisterListener(WordPot_increase);


        MenuDeactive();
    }



    //------------------------------

    void StartInfo()
    {
        // The circle bar is shown only on the newest unlocked level.
        isLastLevel = StartManager.levelNum_current == StartManager.levelNum_last;
        circleBar_image.gameObject.SetActive(isLastLevel);
        ChangeFillAmount_circle();
    }





    public void Button_WordPot()
    {
        MenuActivation(!wordPotMenu_object.activeSelf);
    }







    //----------------------------

    void ChangeFillAmount_circle()
    {
        // Ratio of found words to the tier's pot size; 4 of 5 gives 0.8.
        float newFillAmount = (float)foundedCount_current / foundedCount_max;

        fillAmountManager_script.StartData(circleBar_image.fillAmount, newFillAmount);

        if (newFillAmount >= 1)
        {
            // On reaching full, the loop advances and the count resets at once, while the bar
            // still animates toward full. The reward waits for CheckFillAmount_EndLerp.
            loopNum_current += 1;
            foundedCount_current = 0;
        }
    }



    //Check EveryLerp
    public void CheckFillAmount_EndLerp(float fillAmount_end)
    {
        if (fillAmount_end >= 1)
        {
            // The bar is set back near empty before paying out.
            circleBar_image.fillAmount = 0.02f;

            GetReward();
        }
    }

    //----------------------------

    void WordPot_increase(params object[] targetParam)
    {
        foundedCount_current += 1;



        ChangeFillAmount_circle();
    }

    private void GetReward()
    {
        int rewardCoin = wordsPotInfo_currentLevel.coin;

        coinInfo_script.Coin_IncreaseSplash(transform.position, rewardCoin);
        AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_podCoinPop);

        // The next pot takes the tier of the new loop.
        wordsPotInfo_currentLevel = wordsPotInfo.FindLast(x => x.loopNum <= loopNum_current);
        foundedCount_max = wordsPotInfo_currentLevel.potMax;

        // The count is already 0 at this point, so this sets the new pot's bar target to 0.
        ChangeFillAmount_circle();
    }







    void Menu_setList()
    {
       
        int dataCount = wordsPot_script.wordsPot.foundedWords_Level.Count;

        // Text objects are pooled: only the shortfall is created, and none are ever destroyed.
        if (dataCount > listParent.childCount)
        {
            WordPref_create(dataCount - listParent.childCount);
        }

        // Loops over the larger of the new and previous counts so leftover entries get hidden.
        // With 4 words after 6 were shown, entries 0 to 3 are filled and 4 to 5 are hidden.
        int setAmount = dataCount > lastShow_Count ? dataCount : lastShow_Count;

        for (int i = 0; i < setAmount; i++)
        {
            if (i < dataCount)
            {
                GameObject spawnWord = listParent.GetChild(i).gameObject;

                spawnWord.GetComponent<RTLTextMeshPro>().text = LocalizationManager.FixRTL_IfNeeded(wordsPot_script.wordsPot.foundedWords_Level[i], 0, false);

                spawnWord.SetActive(true);
            }
            else
            {
                listParent.GetChild(i).gameObject.SetActive(false);
            }
        }

        lastShow_Count = dataCount;
    }

    void MenuDeactive()
    {
        MenuActivation(false);
    }

    public void MenuActivation(bool targetActive)
    {
        wordPotMenu_object.SetActive(targetActive);

        // Only opening refreshes the list, the progress bar and the reward text; closing just
        // hides the menu.
        if (!targetActive)
            return;

        AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_podMenuOpen);

        Menu_setList();


        //Refresh Bar
        progressBar_image.fillAmount = (float)foundedCount_current / foundedCount_max;


        // Shows the current tier's reward as "+N", for example "+20".
        coin_text.text = $"+{wordsPotInfo_currentLevel.coin}";
    }




    void WordPref_create(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Instantiate(wordPref, listParent);
        }
    }






    [System.Serializable]
    public class WordsPotClass
    {
        public int loopNum;
        public int potMax;
        public int coin;
    }
}
