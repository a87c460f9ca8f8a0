// Stand-in for the game server's client (PlayFab): the player's invite code is made once and kept in
// PlayerPrefs; a friend's code sent to the server is appended to playfab.log in the data folder.
using System.Text;
using UnityEngine;

public class PlayfabManager : MonoBehaviour
{
    const string uuidKey = "playfab_uuid";
    const string codeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    public static PlayfabManager instance;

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

    void Awake()
    {
        instance = this;
    }
}

public class PlayfabHelper : MonoBehaviour
{
    public void PlayFab_UsingCode(string code)
    {
        ServiceLog.Append(ServiceLog.PlayFab, "PlayFab: UsingCode " + code);
    }
}
