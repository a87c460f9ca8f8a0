/*
 * A component that shows a video ad from a configured zone, either when the attached Button is
 * clicked or when showVideoAd is called. On Awake it finds the zone named by zoneId in the
 * monetization settings asset and asks each engine in that zone to preload. Showing starts a
 * coroutine that polls the zone's engines in turn each frame until one is ready, shows the ad
 * through it and forwards its result to showEvent, or gives up after a timeout. The tryingToShow
 * flag, shared by showVideoAd, the coroutine and OnEnable, keeps a second attempt from starting
 * while one is polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoAd : MonoBehaviour
{
    [CustomDropdown("zones")]
    public string zoneId;
    private AdZoneArray Zone;
    private bool tryingToShow;


    public VideoAdEvent showEvent;
    private Button button;
    private MonetizationSettings setting
    {
        // The asset is loaded from Resources on each access and must have exactly this name.
        get => Resources.Load<MonetizationSettings>("Monetization Settings");
    }

    void OnShowResult(AdEventArgs result)
    {
        Debug.Log(result);
    }


    DropdownList<string>  zones{
        get {
            var list = new DropdownList<string>();

            // The "none" entry matches no zone, so choosing it leaves Zone null.
            list.Add("None","none");
            foreach (var item in setting.VideoZones)
            {
                list.Add(item.zoneName, item.zoneName);
            }

            return list;
        }
    }




    void zoneExist(Action existAction)
    {
        if(Zone!=null){
            if(Zone.engineZones.Count >0)
            {
                existAction();
            }
            else{
                Debug.LogError("no activated engine founded in zone( "+ Zone.zoneName +" )");

            }
        }
        else{
            Debug.LogError("Please select one Zone");

        }
         
    }

    private void Awake()
    {
        tryingToShow=false;
        button = GetComponent<Button>();
        if (button != null)
            button.onClick.AddListener(showVideoAd);

         showEvent.AddListener(OnShowResult);
        
        // Zone stays null when no zone has this name; zoneExist then logs an error instead of
        // running its action.
        Zone=setting.VideoZones.Find(x=>x.zoneName==zoneId);

        zoneExist(()=>
        {
            foreach (var zone in Zone.engineZones)
            {
                zone.engine.preLoadVideoAd(zone.zone);
            }
        });
        
       
    }
    float deltaTime;
    public void OnEnable()
    {
        // A polling coroutine stopped by the disable never cleared the flag.
        tryingToShow=false;
        deltaTime=0;
        updateButton();
    }

    void updateButton()
    {
    }
    private void Update()
    {
        deltaTime += Time.deltaTime;
        // Refreshes the button about once a second.
        if(deltaTime >1)
        {
            updateButton();
            deltaTime=0;
        }
      
    }

    void OnDestroy()
    {
        Debug.Log(">>>>>>>>>>>>>>>>>> ONDestroy");
        showEvent.RemoveListener(OnShowResult);

        if (button != null)
            button.onClick.RemoveListener(showVideoAd);
    }

    public void showVideoAd()
    {
        // Ignores clicks while a polling coroutine is running. The flag is cleared when an engine
        // shows, on timeout, or when the object is enabled again.
        if(tryingToShow==true)
        return ;
        

        Debug.Log("VideoAd: showVideoAd");
        zoneExist(()=>
        {
            showEvent.Invoke(AdEventArgs.VideoAdTryingToShow);
            StartCoroutine(tryToShowAd());
        });

    }

    IEnumerator tryToShowAd(float timeOut =5)
    {
        Debug.Log("VideoAd: tryToShowAd");
        
        var time=0f;
        var i=0;
        tryingToShow=true;
        // Time grows by the frame delta on each iteration, so the default of 5 gives roughly five
        // seconds of polling.
        while(time <=timeOut)
        {
            if(Zone.engineZones[i].engine.readyToShow(Zone.engineZones[i].zone))
            {
                tryingToShow=false;
                Zone.engineZones[i].engine.showVideoAd(Zone.engineZones[i].zone,res=>
                {
                    showEvent.Invoke(res);
                });
                break;

            }

            time+=Time.deltaTime;
            // Wraps around so that engines are tried in turn, one per frame.
            if(i<(Zone.engineZones.Count-1))
            {
               i++; 
            }
            else{
                i=0;
            }
            yield return new WaitForEndOfFrame();
        }
        // The flag is still set only when no engine became ready before the timeout.
        if(tryingToShow)
        {
            Debug.LogError("time is out.try again!");
            tryingToShow=false;
            showEvent.Invoke(AdEventArgs.VideoAdLoadTimeOut);
        }
    }
   
}

[Serializable]
public class VideoAdEvent:UnityEvent<AdEventArgs>
{

}
