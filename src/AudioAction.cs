/*
 * Plays the chosen AudioManager item on demand, such as from a button, and also each time the
 * object is enabled when isOnEnabale is set.
 */
using UnityEngine;

public class AudioAction : MonoBehaviour
{
    public AudioManager.ItemEnum actionName;
    public bool isOnEnabale;

    // ######################################################

    private void OnEnable()
    {
        if (isOnEnabale) Audio_playItem();
    }

    // ######################################################

    public void Audio_playItem()
    {
        AudioManager.instance.Item_Play(actionName);
    }
}
