/*
 * Runs the invite menu. It shows the invite reward and the player's code, and shares an image with
 * a localized message that carries the code and a store-specific link. It also opens invite code
 * entry through the message menu, and hides the code row when remote config turns code entry off.
 */
using UnityEngine;
using I2.Loc;
using TMPro;
using EasyMobile;
using System.Linq;

public class InviteManager : MonoBehaviour
{
    #region Inspector

    public ButtonManager buttonManager_script;
    public MsgMenu msgMenu_script;
    public LocalizedString inviteContentString;
    public LocalizedString inviteMsg_String;
    public MsgMenu_RemoteConfigData msgMenu_data;
    public Texture2D shareTexture;
    public RTLTMPro.RTLTextMeshPro coinText;
    public RTLTMPro.RTLTextMeshPro inviteContent;
    public GameObject invContent_object;
    public GameObject invBtn_object;
    public RectTransform backgroundRect;

    public Invite_RemoteConfigData invite_data;
    public StoreInfo storeInfo_data;

    public RTLTMPro.RTLTextMeshPro codeText;


    #endregion

    #region Start

    private void Start()
    {
        // The reward comes from the remote message-menu data and is read once at Start.
        coinText.text = "+" + msgMenu_data.inviteReward;
        inviteContent.text = inviteContentString.ToString().Replace("(1)", "\n");

        // The code shown is PlayfabManager's uuid, the same value the share message inserts.
        codeText.text = PlayfabManager.instance.uuid;
    }

    // ###################################################################
    #region Enable

    private void OnEnable()
    {
        HideInviteBtn();
    }

    private void HideInviteBtn()
    {
        // This only hides the code row and never shows it again.
        if (!invite_data.isEnterCodeActive)
        {
            codeText.transform.parent.gameObject.SetActive(false);
        }
    }

    #endregion Enable

    #endregion Start

    #region Touch

    public void Button_SendInvite()
    {
        Invite_Send();
    }

    private void Invite_Send()
    {
        // Native store builds use the native link, and every other store uses the world link.
        string invLink = storeInfo_data.store == StoreInfo.StoreEnum.Native
            ? invite_data.inviteLink_native
            : invite_data.inviteLink_world;

        string shareMessage = inviteMsg_String.ToString();
        if (LocalizationManager.IsRight2Left)
        {
            // For right-to-left languages the whole message is reversed character by character,
            // which also turns the placeholders into ")0(" and so on. The replacements restore
            // them so the substitution below still finds them.
            shareMessage = new string(shareMessage.Reverse().ToArray());

            shareMessage = shareMessage.Replace(")0(", "(0)")
                .Replace(")1(", "(1)")
                .Replace(")2(", "(2)");
        }

        // (0) becomes a line break, (1) the player's code and (2) the store link. These are
        // inserted after the reversal, so they are not reversed.
        Sharing.ShareTexture2D(shareTexture, "shareImage", shareMessage.Replace("(0)", "\n")
            .Replace("(1)", PlayfabManager.instance.uuid).Replace("(2)", invLink), "");
        Segment.instance.SegmentControll(Segment.SegmentEnum.invite);
    }


    // ###################################################################

    public void Button_backMenu()
    {
        buttonManager_script.BackMenu();
    }

    public void Button_OpenCode()
    {
        // Loads the invite-code text into the message menu before opening it as the pushReward
        // menu.
        msgMenu_script.Msg_setText(MsgMenu.KeyEnum.inviteCode, 0);
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.pushReward);
    }

    #endregion Touch
}
