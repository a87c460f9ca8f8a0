/*
 * Displays one background choice: its name, plus its preview sprite when open or a black sprite
 * with a level-lock label when locked.
 */
using I2.Loc;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public class SingleBackground : MonoBehaviour {
  public LocalizedString levelString;
  public RTLTextMeshPro nameText;
  public Image backgroundImage;
  public GameObject lockImage_object;
  public RTLTextMeshPro lockText;
  public Sprite blackSprite;
  [HideInInspector] public bool isOpen = false;

  private BackgroundButtonData bgData;
  private int bgNum;
  private bool wasSetData = false;

  public void SetData(BackgroundButtonData data, int backhgroundNum) {
    bgData = data;
    bgNum = backhgroundNum;
    wasSetData = true;
    // Null data hides the item and leaves isOpen unchanged.
    if (data != null) {
      nameText.text = data.name;
      if (data.isOpen) {
        backgroundImage.sprite = data.viewSprite;
        lockImage_object.SetActive(false);
      }
      else {
        backgroundImage.sprite = blackSprite;
        // Right-to-left languages place the level number before the localized level word.
        lockText.text = LocalizationManager.IsRight2Left ?
          data.levelLock + " " + levelString :
          levelString + " " + data.levelLock;
        lockImage_object.SetActive(true);
      }
      isOpen = data.isOpen;
      gameObject.SetActive(true);
    }
    else gameObject.SetActive(false);
  }

  private void OnEnable() {
    // Reapplies the last data each time the item is re-enabled, reading the same
    // BackgroundButtonData object again.
    if (wasSetData) SetData(bgData, bgNum);
  }
}
