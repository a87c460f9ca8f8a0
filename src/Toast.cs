/*
 * Shows short notification messages through one persistent instance. SetData restarts
 * ToastAnimation's timer and shows toastObject. It then picks the localized text for the requested
 * kind and restarts the Toast_idle animation. LoadingActivation shows or hides a loading toast
 * that has no text.
 */
using I2.Loc;
using RTLTMPro;
using UnityEngine;

public class Toast : MonoBehaviour {
  public enum ToastEnum {
    noConnection,
    done,
    failed,
    loading,
    shopDone,
    shopFailed,
    shopCancel,
    rewardRecieved,
    rateDone,
    rateSelectStars,
    shopTryAgain,
    adMaxReached,
    dailyGameLock,
    notEnoughEnergy
  }

  public ToastAnimation toastAnimation_script;
  public RTLTextMeshPro contentText;

  public LocalizedString toast_noConnection;
  public LocalizedString toast_done;
  public LocalizedString toast_failed;
  public LocalizedString toast_shopDone;
  public LocalizedString toast_shopFailed;
  public LocalizedString toast_shopCancel;
  public LocalizedString toast_rewardRecieved;
  public LocalizedString toast_rateDone;
  public LocalizedString toast_rateSelectStars;
  public LocalizedString toast_shopTryAgain;
  public LocalizedString toast_adMaxReached;
  public LocalizedString toast_dailyGameLock;
  public LocalizedString toast_notEnoughEnergy;

  public GameObject toastObject;
  public Animator toastAnimator;

  private ToastEnum currentToast;
  public static Toast instance;

  private void Awake() {
    // The first instance becomes Toast.instance and any later copy destroys its own GameObject.
    // DontDestroyOnLoad keeps the survivor across scene loads.
    if (instance == null)
      instance = this;
    else if (instance != this)
      Destroy(gameObject);

    DontDestroyOnLoad(gameObject);
  }

  public void LoadingActivation(bool isActive) {
    if (isActive)
      SetData(ToastEnum.loading);
    else
      ObjectDeactive();
  }

  public void SetData(ToastEnum toastInfo, string replaceString = "") {
    toastAnimation_script.SetTimer();
    toastObject.SetActive(true);
    // isMsg stays true for every kind except loading, which clears it and leaves the text empty.
    toastAnimator.SetBool("isMsg", true);

    var content = "";
    switch (toastInfo) {
      case ToastEnum.loading:
        toastAnimator.SetBool("isMsg", false);
        break;
      case ToastEnum.noConnection:
        content = toast_noConnection;
        break;
      case ToastEnum.done:
        content = toast_done;
        break;
      case ToastEnum.failed:
        content = toast_failed;
        break;
      case ToastEnum.shopDone:
        content = toast_shopDone;
        break;
      case ToastEnum.shopFailed:
        content = toast_shopFailed;
        break;
      case ToastEnum.shopCancel:
        content = toast_shopCancel;
        break;
      case ToastEnum.shopTryAgain:
        content = toast_shopTryAgain;
        break;
      case ToastEnum.rewardRecieved:
        content = toast_rewardRecieved;
        break;
      case ToastEnum.rateDone:
        content = toast_rateDone;
        break;
      case ToastEnum.rateSelectStars:
        content = toast_rateSelectStars;
        break;
      case ToastEnum.adMaxReached:
        content = toast_adMaxReached;
        break;
      case ToastEnum.dailyGameLock:
        content = toast_dailyGameLock;
        break;
      case ToastEnum.notEnoughEnergy:
        content = toast_notEnoughEnergy;
        break;
    }

    // "010" in the translated text is the placeholder for replaceString; the dailyGameLock toast
    // puts the lock level there. With the default empty string, the placeholder is removed.
    contentText.text = content.Replace("010", replaceString);

    currentToast = toastInfo;

    // Playing Toast_idle from its start lets a new message restart the animation even while one is
    // showing.
    toastAnimator.Play("Toast_idle");
    Debug.Log(">>> toastInfo: " + toastInfo + "  " + toastAnimator.GetBool("isMsg"));
  }

  private void ObjectDeactive() {
    toastObject.SetActive(false);
  }
}
