/*
 * Asset that holds the ordered background list and can reorder it from remote config data. Each
 * remote entry names a background and the 1-based slot it should take, and the reorder runs at
 * most once for this asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "BackgroundList")]
public class BackgroundList : ScriptableObject
{
    public List<BackgroundClass> backgroundList = new List<BackgroundClass>();
    /// <summary>
    /// Set by the first ChangeOrder that gets past the remote flag, so later calls return without
    /// reordering again.
    /// </summary>
    private bool isRefreshed = false;
    public Background_RemoteConfigData backgroundRemote_data;

    public void ChangeOrder()
    {
        Debug.LogWarning(">>> Change Order. List count: " + backgroundRemote_data.backgroundRemoteList.Count);
        if (!backgroundRemote_data.isBackgroundListRemote) return;

        if (isRefreshed)
        {
            return;
        }
        Debug.LogWarning(">>> isRefreshed: " + isRefreshed);
        isRefreshed = true;

        int backListCount = backgroundList.Count;
        // The copy keeps the original order for lookups by name, while slots of backgroundList are
        // overwritten in place.
        List<BackgroundClass> dummyBackList = backgroundList.ToList();

        for (int i = 0; i < backgroundRemote_data.backgroundRemoteList.Count; i++)
        {
            var findOrder = dummyBackList.FindIndex(x => x.Name == backgroundRemote_data.backgroundRemoteList[i].name);
            Debug.LogWarning(">>> Find : " + backgroundRemote_data.backgroundRemoteList[i].name);

            // Remote names with no matching background are skipped.
            if (findOrder >= 0)
            {
                // The slot keeps its own levelLock and only the background in it changes. For
                // example, a remote entry with order 3 puts the named background at index 2, with
                // the lock level index 2 had before.
                var lockLevel = backgroundList[backgroundRemote_data.backgroundRemoteList[i].order - 1].levelLock;

                Debug.LogWarning(">>> lockLevel: " + lockLevel + "  inDummy: " + dummyBackList[findOrder].levelLock);

                backgroundList[backgroundRemote_data.backgroundRemoteList[i].order - 1] = new BackgroundClass(
                    dummyBackList[findOrder], lockLevel);

                Debug.LogWarning(">>> index : " + i + "  findOrder: " + (findOrder + 1) + "  remoteOrder: " +
                                 backgroundRemote_data.backgroundRemoteList[i].order);
            }
        }
    }
}
