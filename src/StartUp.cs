/*
 * At start, passes the player's coin-based info string to HappySegment.StartEvents.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{
    public PlayerInfo playerInfo;

    private void Start()
    {
        HappySegment.StartEvents(playerInfo.ExtraInfo());
    }
}
