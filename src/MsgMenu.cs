/*
 * Shows one message popup in one of three forms: invite reward, invite-code entry or push
 * notification. Msg_setText fills the texts and stores the form in keyCondition and the coin
 * amount in reward. Actication_controller(false) later reads both to pay coins, submit the code to
 * PlayfabHelper or open a link. Each Msg_Check method opens the popup when its condition holds and
 * returns whether it did.
 */
using I2.Loc;
using RTLTMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MsgMenu : MonoBehaviour {
  public enum KeyEnum {
    none,
    endGame,
    inviteReward,
    inviteCode,
    pushNotif
  }

  public CoinInfo coinInfo_script;
  public PlayfabHelper playfabHelper_script;

  public LocalizedString inviteReward_title_localize;
  public LocalizedString inviteReward_content_localize;
  public LocalizedString inviteReward_btn_localize;
  public LocalizedString coinReward_localize;
  public LocalizedString inviteCode_title_localize;
  public LocalizedString inviteCode_content_localize;
  public LocalizedString inviteCode_btn_localize;
  public MsgMenu_RemoteConfigData msgMenu_data;

  public RTLTextMeshPro titleText;
  public RTLTextMeshPro contentText;
  public RTLTextMeshPro buttonText;
  public RTLTextMeshPro rewardText;
  public GameObject rewradImage;
  public InputField inviteInput_object;
  public GameObject noButton_object;

  private KeyEnum keyCondition;
  [HideInInspector] public static IDictionary<string, string> pushReward;
  private int reward;

  private string categoryName = "UISheet/";
  private string urlNotif = "";

  /// <summary>
  /// The setter adds to the stored value: with 200 saved, invFriendReward = 50 stores 250, and
  /// assigning -invFriendReward brings it back to 0.
  /// </summary>
  private int invFriendReward {
    get { return PlayerPrefs.GetInt("invFriendReward", 0); }
    set { PlayerPrefs.SetInt("invFriendReward", invFriendReward + value); }
  }

  public void Msg_SavePushRewardInfo(IDictionary<string, string> pushDic) {
  }

  public bool Msg_CheckAvailablePushReward() {
    if (pushReward != null) {
      Msg_setText(KeyEnum.pushNotif, 0, pushReward);
      return true;
    }

    return false;
  }

  public bool Msg_CheckFirstComeToApp() {
    // The flag is saved before the popup opens, so the invite-code prompt appears once unless
    // PlayerPrefs is cleared.
    if (PlayerPrefs.GetInt("firstCome") == 0) {
      PlayerPrefs.SetInt("firstCome", 1);
      Msg_setText(KeyEnum.inviteCode);
      return true;
    }

    return false;
  }

  public bool Msg_CheckInviteReward() {
    if (invFriendReward > 0) {
      Msg_setText(KeyEnum.inviteReward, invFriendReward);
      return true;
    }

    return false;
  }

  public void Msg_SetInviteReward(int invReward) {
    invFriendReward = invReward;
  }

  public void Msg_setText(KeyEnum targetKey, int reward = 0, IDictionary<string, string> pushDic = null) {
    print("*** Msg_setText ****");
    // Every optional element is hidden first so nothing from a previous form stays visible; each
    // case then enables only what it needs.
    rewardText.enabled = false;
    rewradImage.SetActive(false);
    inviteInput_object.gameObject.SetActive(false);
    noButton_object.SetActive(false);
    switch (targetKey) {
      case KeyEnum.inviteReward:
        titleText.text = inviteReward_title_localize;
        contentText.text = inviteReward_content_localize;
        buttonText.text = inviteReward_btn_localize;
        rewardText.enabled = true;
        rewradImage.SetActive(true);
        rewardText.text = LocalizationManager.IsRight2Left ?
          coinReward_localize + "" + reward :
          reward + "" + coinReward_localize;
        break;
      case KeyEnum.inviteCode:
        var inviteReward_string = msgMenu_data.inviteReward.ToString();
        titleText.text = inviteCode_title_localize;
        // In the translated text, "(1)" becomes a line break and "(0)" becomes the configured
        // invite reward.
        contentText.text = inviteCode_content_localize.ToString().Replace("(1)", "\n").Replace("(0)", inviteReward_string);
        buttonText.text = inviteCode_btn_localize;
        inviteInput_object.gameObject.SetActive(true);
        inviteInput_object.text = "";
        noButton_object.SetActive(true);
        inviteInput_object.placeholder.GetComponent<Text>().text = "...CODE...";
        break;
      case KeyEnum.pushNotif:
        // Each push value names a term under "UISheet/"; missing keys fall back to the keys in
        // msgMenu_data.
        titleText.text =
          new LocalizedString(categoryName + (pushDic.ContainsKey("title") ? pushDic["title"] : msgMenu_data.titleKey))
            .ToString();

        contentText.text =
          new LocalizedString(categoryName + (pushDic.ContainsKey("content") ? pushDic["content"] : msgMenu_data.contentKey))
            .ToString();

        buttonText.text =
          new LocalizedString(categoryName + (pushDic.ContainsKey("btn") ? pushDic["btn"] : msgMenu_data.btnKey))
            .ToString();

        if (pushDic.ContainsKey("coin")) {
          // The "coin" value replaces the reward argument. int.Parse throws a FormatException if
          // the value is not a whole number.
          reward = int.Parse(pushDic["coin"]);
          rewardText.enabled = true;
          rewradImage.SetActive(true);
          rewardText.text = LocalizationManager.IsRight2Left ?
                (string)coinReward_localize + " " + pushDic["coin"] :
                pushDic["coin"] + " " + (string)coinReward_localize;
        }

        urlNotif = pushDic.ContainsKey("url") ? pushDic["url"] : "";
        break;
    }

    // Stored so that closing the popup knows which action to take and how much to pay.
    keyCondition = targetKey;
    this.reward = reward;
    Actication_controller(true);
  }

  public void Actication_controller(bool activationBool) {
    if (!activationBool) {
      switch (keyCondition) {
        case KeyEnum.inviteReward:
          // Pays the saved total, then assigns its negation through the adding setter, which
          // zeroes it so the reward is paid once.
          RecieveRewardCoin(invFriendReward);
          invFriendReward = -invFriendReward;
          break;
        case KeyEnum.inviteCode:
          // An empty code is ignored; otherwise it is upper-cased and sent to PlayFab, first
          // looking up a lost helper by the "PlayFab" tag.
          if (inviteInput_object.text != "") {
            var inviteCode = inviteInput_object.text.ToUpper();
            if (playfabHelper_script == null) {
              Debug.LogError("** PlayFabHelper was missing. I found it again");
              playfabHelper_script = GameObject.FindGameObjectWithTag("PlayFab").GetComponent<PlayfabHelper>();
            }

            playfabHelper_script.PlayFab_UsingCode(inviteCode);
            break;
          }
          break;
        case KeyEnum.pushNotif:
          if (reward > 0)
            RecieveRewardCoin(reward);

          if (urlNotif != "")
            Application.OpenURL(urlNotif);
          break;
      }
    }

    gameObject.SetActive(activationBool);
  }

  public void Menu_close() {
    gameObject.SetActive(false);
  }

  public void RecieveRewardCoin_FromInviteCode(int reward) {
    RecieveRewardCoin(msgMenu_data.inviteReward);
  }

  private void RecieveRewardCoin(int rewardCount) {
    coinInfo_script.Coin_IncreaseSplash(transform.position, rewardCount);
  }
}
