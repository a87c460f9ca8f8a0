/*
 * Shows the end-of-level panel: it picks the button label, shows or hides the daily-game layer and
 * the gift progress bar, and plays confetti. StartData runs first. It reads StartManager's static
 * level state and the remote gameplay flags, and it sets the animator flag that selects the
 * last-level path. The other methods act on that state afterwards. ChangeButtonText moves the
 * label on to the next number, and SetNextLevel drops the canvas sorting override and asks
 * StartManager to set up the level.
 */
using TMPro;
using UnityEngine;
using I2.Loc;
using RTLTMPro;
using UnityEngine.UI;

public class AfterGame : MonoBehaviour {

	public StartManager startManager_script;
    public ProgressBar giftProgressBar_script;
    
    public LocalizedString levelString_localize;
    public LocalizedString dailyRewardString_localize;
    public Animator afterGame_animator;
    public RTLTextMeshPro buttonText;
	public UIColor uiColor;

    /// <summary>
    /// Number of the level just solved. It is set only in the non-daily branch of StartData and
    /// reused by ChangeButtonText.
    /// </summary>
    int solvedLevelNum;

    public Canvas topLayer_canvas;
    public ParticleSystem[] confetti_particles;

    public DailyGameInfo dailyGameInfo_object;
    public GameObject dailyLayer_object;
	public Gameplay_RemoteConfigData gameplayRemoteData;
    public LocalizedString continueString;
	public GameObject nextLevelBtnParticle;
    void Start () {
        giftProgressBar_script.SetPos_start();
	}


    public void StartData()
    {
        ObjectActivation(true);

        // The animator flag is cleared on every call so a previous panel's last-level state does
        // not carry over; it is set true again below only when StartManager reports the change.
        bool isLastLevelPassed = false;
        afterGame_animator.SetBool("isLastLevelChanged", isLastLevelPassed);//for last Level
        
        giftProgressBar_script.ObjectActivation(false); 


        dailyLayer_object.SetActive(false);
        
        // The button particle is shown for daily games, or when the remote config asks for the
        // level number on the button.
        nextLevelBtnParticle.SetActive(dailyGameInfo_object.isDailyGame || gameplayRemoteData.nextLevelBtn_showLevel);
	    
	    if (dailyGameInfo_object.isDailyGame)
        {
            buttonText.text = dailyRewardString_localize;
            dailyLayer_object.SetActive(true);
        }
        else
        {
            // The label uses one less than StartManager.levelNum_current; for example, a current
            // value of 8 shows 7, and ChangeButtonText later shows 8.
            solvedLevelNum = StartManager.levelNum_current - 1;
	       
            if (gameplayRemoteData.nextLevelBtn_showLevel )
            {
	           
	            // Right-to-left languages put the number before the localized word, so the text
	            // reads correctly once shaped.
	            buttonText.text =LocalizationManager.IsRight2Left? 
		            solvedLevelNum + " "+ levelString_localize : 
		            levelString_localize +" "+ solvedLevelNum; 
	            
            }
            else
            {
	            buttonText.text = continueString.ToString();
            }

            // The gift bar only gets the solved level when StartManager flags the last level as
            // changed; otherwise it stays hidden from the earlier ObjectActivation(false).
            isLastLevelPassed = StartManager.isLastLevelChanged; 
            if (isLastLevelPassed)
            {
                afterGame_animator.SetBool("isLastLevelChanged" , isLastLevelPassed);//for last Level
                giftProgressBar_script.SetData(solvedLevelNum);                    
            }
            
           

        }

        // With overrideSorting on, the top canvas uses its own sort order while the panel is
        // shown; SetNextLevel turns it back off.
        CanvasLayerActivation(true);
        Confetti_Play();
    }

    void CanvasLayerActivation(bool isActive)
    {
        topLayer_canvas.overrideSorting = isActive;
    }


    public void PlaySound_NextLevelBounce()
    {
        AudioManager.instance.Item_Play(AudioManager.ItemEnum.changeLevel, 1f);
    }
    
    /// <summary>
    /// Shows solvedLevelNum + 1 with the same right-to-left ordering as StartData. Daily games and
    /// the continue-text mode keep their label.
    /// </summary>
    public void ChangeButtonText()
    {
        if (!dailyGameInfo_object.isDailyGame && gameplayRemoteData.nextLevelBtn_showLevel)
        {
            buttonText.text =LocalizationManager.IsRight2Left? 
	            (solvedLevelNum+1) + " "+ levelString_localize : 
	            levelString_localize +" "+ (solvedLevelNum+1); 
	        
        }
    }
    
    void Deactive()
    {
        ObjectActivation(false);
    }

    public void ObjectActivation(bool activeBool)
    {
        gameObject.SetActive(activeBool);
    }

    void Gift_startCoinBarMovement()
    {

        giftProgressBar_script.StartMovement(); 
    }


    public void Gift_ShowNextButton()
    {
        afterGame_animator.Play("AfterGame_button"); 
    }

    void Gift_Active()
    {
        giftProgressBar_script.ObjectActivation(true);
    }

    void Confetti_Play()
    {
        // Turning each confetti object off and on again re-runs its enable, so systems that play
        // on awake start over each time the panel opens.
        for (int i = 0; i < confetti_particles.Length; i++)
        {
            confetti_particles[i].gameObject.SetActive(false);
            confetti_particles[i].gameObject.SetActive(true);

         	
        }
    }

    void SetNextLevel()
    {
        // The override is dropped before StartManager.SetLevel, so the level is set up with normal
        // canvas sorting.
        CanvasLayerActivation(false);//start set level
        startManager_script.SetLevel();
    }


}
