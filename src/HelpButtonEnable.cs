/*
 * Decides whether the parent object of a help button or the words-pot button is shown, and
 * re-checks this each time the component is enabled. Help buttons compare
 * StartManager.levelNum_last with per-help tutorial levels from remote config. The words-pot
 * button opens from level 2 on, or once a saved flag is set. Two event handlers, called by
 * HelpButtonManager, record when a hidden button should be unlocked.
 */
using UnityEngine;

public class HelpButtonEnable : MonoBehaviour
{
    public HelpButtonManager helpButtonManager_script;

    public bool isHelpBtn;
    public HelpButtonManager.HelpEnum helpConditon;


    /// <summary>
    /// The level on which the Instagram unlock event arrived. It is held in memory only and is not
    /// saved to PlayerPrefs.
    /// </summary>
    int EventRecieved_levelNum;


    /// <summary>
    /// Any assignment stores true, so the saved flag can only ever be turned on.
    /// </summary>
    private bool isEnableWordsPot
    {
        get
        {
            return PlayerPrefsX.GetBool("EnableWordsPot");
        }
        set
        {
            PlayerPrefsX.SetBool("EnableWordsPot", true);
        }
    }

    private bool isEnableInstagram
    {
        get
        {
            return PlayerPrefsX.GetBool("EnableInstagram");
        }
        set
        {
            PlayerPrefsX.SetBool("EnableInstagram", true);
        }
    }




    private void OnEnable()
    {
        SetEnable();
    }


    private void SetEnable()
    {
        bool isActive = true;

        if (isHelpBtn)
        {
            switch (helpConditon)
            {
                case HelpButtonManager.HelpEnum.shuffle:
                    isActive = StartManager.levelNum_last >= helpButtonManager_script.gameplay_data.tutorialLevel_shuffle;
                    break;
                case HelpButtonManager.HelpEnum.top:
                    isActive = StartManager.levelNum_last >= helpButtonManager_script.gameplay_data.tutorialLevel_topHelp;
                    break;
                case HelpButtonManager.HelpEnum.bottom:
                    isActive = StartManager.levelNum_last >= helpButtonManager_script.gameplay_data.tutorialLevel_bottomHelp;
                    break;
                case HelpButtonManager.HelpEnum.instaStory:
                    {
                        if (helpButtonManager_script.helpButton_data.isInstagramBtnAlwaysShow)
                        {
                            isActive = StartManager.levelNum_last >= helpButtonManager_script.gameplay_data.tutorialLevel_instagram;
                        }
                        else
                        {
                            // Without the always-show option, the button appears only on the level
                            // where SetEnable_instagramStoryEvent fired. An event on level 7 shows
                            // it on level 7 but not on level 8.
                            isActive = EventRecieved_levelNum == StartManager.levelNum_current;
                        }


                        break;
                    }

            }




        }
        //Words Pot button
        else
        {
            //Should be greater than "tutorialLevel_wordsPot" on the remote config file !
            isActive = StartManager.levelNum_last >= 2 || isEnableWordsPot;
        }


        // The parent is toggled, not this object, which is why both event handlers check
        // transform.parent.activeSelf.
        transform.parent.gameObject.SetActive(isActive);
    }



    //Words Pot Button Activation Event
    public void SetEnable_wordsPotEvent(bool isActive = true)
    {
        // Acts only while the parent is hidden. The flag is saved so that the next SetEnable shows
        // the button.
        if (!transform.parent.gameObject.activeSelf)
        {
            isEnableWordsPot = true;
            gameObject.GetComponent<ButtonController>().AlphaRestart(true);
        }
    }


    public void SetEnable_instagramStoryEvent(bool isActive = true)
    {
        if (!transform.parent.gameObject.activeSelf)
        {
            EventRecieved_levelNum = StartManager.levelNum_current;

            gameObject.GetComponent<ButtonController>().AlphaRestart(true);
        }
    }
}
