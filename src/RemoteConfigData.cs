/*
 * Base for the remote-config assets. Each asset keeps a serialized default object and reads the
 * JSON stored under its own remote_key from Firebase Remote Config. The remote JSON is merged over
 * the defaults, so missing keys keep their inspector values. Callbacks that are waiting are then
 * notified, and later subscribers get the data at once.
 */
using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class RemoteConfigData<T> : RemoteConfigData
{
    public override Dictionary<string, object> defaultValues
    {
        get
        {
            // Turns the default object into a key/value dictionary by going through JSON, so the
            // keys are the JsonProperty names.
            return  JsonConvert.DeserializeObject<Dictionary<string,object>>(JObject.FromObject(remoteObject).ToString());
        }
    }

    [SerializeField] private T remoteObject;
    private  bool isFetched;
    private Action<T> AfterFetchEvent;

    
    
    public override void updateFromFirebase()
    {
       
        try
        {
            JObject remoteObject_j = JObject.FromObject(remoteObject);
            JObject firebase_j = JObject.Parse(FirebaseRemoteConfig.GetValue(remote_key).StringValue);
            
            Debug.Log(FirebaseRemoteConfig.GetValue(remote_key).StringValue);
            
            //example : {lang = 'fa'} ,{lang = 'en'} --> {lang = 'en'}
            remoteObject_j.Merge(firebase_j, new JsonMergeSettings  { MergeArrayHandling = MergeArrayHandling.Replace });
            
            remoteObject_j.Merge(firebase_j, new JsonMergeSettings  { MergeArrayHandling = MergeArrayHandling.Union });
            
            remoteObject = JsonConvert.DeserializeObject<T>(remoteObject_j.ToString());
            
        }
        catch (Exception e)
        {
            // On parse or deserialization failure the previous object is kept; the fetched flag
            // and callbacks still run below.
            Debug.LogError("*** firebase data ERROR");
        }
        
        
        isFetched = true; 
        // Subscribers are not removed after being called, so another updateFromFirebase call
        // notifies them again.
        AfterFetchEvent?.Invoke(remoteObject);
    }
    
    
    
    public T data=> remoteObject;
    
    
    
    /// <summary>
    /// Calls back at once if a fetch has already finished; otherwise the callback is queued until
    /// updateFromFirebase runs.
    /// </summary>
    public void dataAfterFetch(Action<T> AfterFetchEvent)
    {
        if(isFetched)
            AfterFetchEvent(remoteObject);
        else 
            this.AfterFetchEvent += AfterFetchEvent;
        
    }
    
        
    public void removeFromFetch(Action<T> AfterFetchEvent)
    {
        this.AfterFetchEvent -= AfterFetchEvent;    
    }

    
}




public  abstract class RemoteConfigData :ScriptableObject
{
    public string remote_key;
    public abstract Dictionary<string, object> defaultValues{ get; }

    public abstract void updateFromFirebase();

}
