/*
 * Each time this object is enabled, it shows the invite button's parent only if
 * invite_data.btnLevel is not above startManager.LevelNumlast, and hides it otherwise.
 */
using UnityEngine;

public class InviteBtn : MonoBehaviour
{
    public Invite_RemoteConfigData invite_data;
    public StartManager startManager;


    private void OnEnable()
    {
        SetEnable();
    }

    private void SetEnable()
    {
        bool enabaleBool = true;
        if (invite_data.btnLevel > startManager.LevelNumlast)
        {
            enabaleBool = false;
        }

        transform.parent.gameObject.SetActive(enabaleBool);
    }
}
