// Stand-in for an ad network under the LorlevanEngine.Moovia mediation: it plays no video. A zone
// is ready once preloaded; showing it reports Finished at once (the view is watched to the end)
// and the zone stays loaded for the next view. Showing a zone not loaded reports Failed.
using System;
using System.Collections.Generic;

namespace LorlevanEngine.Moovia
{
    public class DemoAdEngine : AdEngine
    {
        public List<string> videoZones = new List<string>();

        private readonly HashSet<string> loadedZones = new HashSet<string>();

        public override IEnumerable<string> VideoAdZones => videoZones;

        public override void preLoadVideoAd(string zone)
        {
            if (videoZones.Contains(zone))
                loadedZones.Add(zone);
        }

        public override bool readyToShow(string zone)
        {
            return loadedZones.Contains(zone);
        }

        public override void showVideoAd(string zone, Action<AdEventArgs> onResult)
        {
            onResult(readyToShow(zone) ? AdEventArgs.Finished : AdEventArgs.Failed);
        }
    }
}
