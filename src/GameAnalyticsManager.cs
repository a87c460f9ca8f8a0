/*
 * Starts the GameAnalytics SDK in Awake, as soon as this object loads.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GameAnalyticsManager : MonoBehaviour
{
    private void Awake()
    {
        GameAnalytics.Initialize();
    }
}
