// Stand-in for the ad mediation library LorlevanEngine.Moovia: the base of its ad engines (one per
// ad network) and the results a video view reports. Ad network stand-ins subclass AdEngine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorlevanEngine.Moovia
{
    public abstract class AdEngine : ScriptableObject
    {
        public bool isActive;

        public abstract IEnumerable<string> VideoAdZones { get; }

        public abstract void preLoadVideoAd(string zone);

        public abstract bool readyToShow(string zone);

        public abstract void showVideoAd(string zone, Action<AdEventArgs> onResult);
    }
}

public enum AdEventArgs
{
    Finished,
    Failed,
    VideoAdTryingToShow,
    VideoAdLoadTimeOut
}
