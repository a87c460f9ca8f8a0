using PlayFab;
using UnityEngine;

/// <summary>
/// Sends a friend's invite code to the game server; an accepted code pays the player who entered
/// it, and the server owes its owner the invite reward.
/// </summary>
public class PlayfabHelper : MonoBehaviour
{
    public MsgMenu msgMenu_script;

    public void PlayFab_UsingCode(string code)
    {
        if (PlayFabServer.UsingCode(code, PlayfabManager.instance.uuid))
        {
            msgMenu_script.RecieveRewardCoin_FromInviteCode(msgMenu_script.msgMenu_data.inviteReward);
        }
    }
}
