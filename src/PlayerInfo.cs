/*
 * Reads the saved coin count, which is 250 when unset, and formats it as _RAC.250.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PlayerInfo")]
public class PlayerInfo : ScriptableObject
{
    public int coinPrefs {
        get {
            return PlayerPrefs.GetInt("coin", 250);
        }
    }
    public string ExtraInfo()
    {
        return "_RAC." + coinPrefs;
    }
}
