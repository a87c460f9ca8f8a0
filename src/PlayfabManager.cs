using System.Text;
using PlayFab;
using UnityEngine;

/// <summary>
/// The game server's client: the player's invite code, made once and kept in PlayerPrefs, is
/// registered with the server at start, and what the server owes it goes to the invite reward.
/// </summary>
public class PlayfabManager : MonoBehaviour
{
    const string uuidKey = "playfab_uuid";
    const string codeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    public static PlayfabManager instance;

    public MsgMenu msgMenu_script;

    /// <summary>The player's own code: upper-case, as typed codes are.</summary>
    public string uuid
    {
        get
        {
            if (!PlayerPrefs.HasKey(uuidKey))
            {
                var random = new System.Random();
                var code = new StringBuilder();
                for (int i = 0; i < 6; i++)
                    code.Append(codeLetters[random.Next(codeLetters.Length)]);
                PlayerPrefs.SetString(uuidKey, code.ToString());
            }
            return PlayerPrefs.GetString(uuidKey);
        }
    }

    /// <summary>
    /// Runs before MainMenu's start-up check, which shows the invite reward: one inviteReward for
    /// each friend who used the code since the last start.
    /// </summary>
    void Awake()
    {
        instance = this;
        PlayFabServer.RegisterCode(uuid);
        int friends = PlayFabServer.TakeInvites(uuid);
        if (friends > 0)
        {
            msgMenu_script.Msg_SetInviteReward(friends * msgMenu_script.msgMenu_data.inviteReward);
        }
    }
}
