/*
 * Starts Firebase, listens for cloud messages and loads remote config into every asset in
 * remoteConfigDataHolder. Start checks dependencies; if they are available, InitializeFirebase
 * starts the StartIenum coroutine, hooks the messaging events and logs app open. The coroutine
 * starts initialization, which sets each asset's defaults and fetches, then applies config twice.
 * The first time is after at most 0.2 seconds; the second is once the fetch completes or 10
 * seconds pass. firebaseInitialized is set from a task continuation and polled by the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.RemoteConfig;
using Firebase.Analytics;
using Firebase.Messaging;
using I2.Loc;

public class FirebaseManager : MonoBehaviour
{
    public RemoteConfigDataHolder remoteConfigDataHolder;

    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    bool isFetched;
    IDictionary<string, string> recievedMessage;

    private void InitializeFirebase()
    {
        StartCoroutine(StartIenum());
        Firebase.Messaging.FirebaseMessaging.TokenRegistrationOnInitEnabled = true;


        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;

        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventAppOpen);
    }

    void Start()
    {
        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
            // Firebase Unity SDK is not safe to use here.
            return;
        }
        InitializeFirebase();
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token");
    }

    /// <summary>
    /// The payload is copied into MsgMenu.pushReward only when it has entries, so an empty message
    /// leaves any earlier reward in place.
    /// </summary>
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
        recievedMessage = e.Message.Data;
        if(recievedMessage.Count >0)
        {
            Debug.Log(">>> push message is full. count: " + recievedMessage.Count);
            MsgMenu.pushReward = new Dictionary<string, string>(recievedMessage);
        }
        else
        {
            Debug.Log("push message is empty. count: " + recievedMessage.Count);
        }            
    }




    IEnumerator StartIenum()
    {

        InitializeFirebaseAndStart();

        float startTime = Time.time;
        // If the fetch finishes within 0.2 seconds of game time, the loop exits early; otherwise
        // StartGame runs before the fetch has finished.
        while (!firebaseInitialized && Time.time - startTime < 0.2f)
        {
            Debug.Log("remote while working " + Time.time + "  " + Time.deltaTime);
            yield return null;
        }
        StartGame();

        // The same startTime is reused, so this limit is 10 seconds from the start, not 10 more.
        // StartGame runs again after a timeout as well.
        while (!firebaseInitialized && Time.time - startTime < 10)
        {
            Debug.Log("remote while working " + Time.time + "  " + Time.deltaTime);
            yield return null;
        }
        StartGame();        
    }











    /// <summary>
    /// Each SetDefaults call is wrapped on its own, so a failing asset does not stop the rest.
    /// FetchAsync with TimeSpan.Zero asks for fresh values with no cache interval.
    /// </summary>
    Task InitializeRemoteConfig()
    {
        foreach (var remoteConfigData in remoteConfigDataHolder.list)
        {
            Debug.LogWarning(">>> firebase remote_key: " + remoteConfigData.remote_key);
            try
            {
                FirebaseRemoteConfig.SetDefaults(remoteConfigData.defaultValues); //build crash - not read this json exception
            }
            catch (Exception)
            {
                Debug.LogWarning(">>> Firebase Item Exception");
            }
        }
        return FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
    }
    // When the app starts, check to make sure that we have
    // the required dependencies to use Firebase, and if not,
    // add them if possible.

    void InitializeFirebaseAndStart()
    {
        // Missing dependencies get one FixDependenciesAsync attempt; if they are still unavailable
        // afterward, the app quits.
        var dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebaseComponents();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    Application.Quit();
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }
        else
        {
            InitializeFirebaseComponents();
        }
    }

    private bool firebaseInitialized = false;
    private void InitializeFirebaseComponents()
    {
        // The continuation does not inspect the task, so the flag is set when the fetch ends,
        // whether it succeeded or failed.
        Task.WhenAll(new[] { 
            InitializeRemoteConfig()
        }).ContinueWith(task => {
            firebaseInitialized = true;
        });
    }
    #region remote functions

    /// <summary>
    /// Activation comes first so every asset updates from the newly activated values.
    /// </summary>
    void StartGame()
    {
        isFetched = FirebaseRemoteConfig.ActivateFetched();
        foreach (var remoteConfigData in remoteConfigDataHolder.list)
        {
            remoteConfigData.updateFromFirebase();
        }
    }



    #endregion
}
