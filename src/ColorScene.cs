/*
 * Recolors menu images from the background currently placed under backgroundParent. It reads the
 * info of the BackgroundInfo found in its children and lets UIColor derive a palette from it.
 * Those colors are then copied onto each assigned Image. ExecuteInEditMode makes Update run in the
 * editor too, so the colors refresh there as well as during play.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ColorScene : MonoBehaviour {
  public Transform backgroundParent;
  public UIColor uiColor_script;

  public Image startBtn;
  public Image[] wordsImage_normal;
  public Image[] wordsImage_selected;
  public Image wordsImage_help;
  public Image showWord_bg;
  public Image showWord_top;
  public Image base_background;
  public Image base_foreground;

  private BackgroundInfoClass newInfo = new BackgroundInfoClass();

  private void Start() {
    Debug.LogError("START");
    ChangeColors();
  }

  private void Update() {
    ChangeColors();
  }

  public void ChangeColors() {
    // With no background child there is nothing to read, and the images keep their current colors.
    if (backgroundParent.childCount == 0) {
      Debug.LogError("** Empty background **");
      return;
    }

    Debug.LogError("** Done **");

    newInfo = backgroundParent.GetComponentInChildren<BackgroundInfo>().info;
    uiColor_script.SetColor(newInfo);

    // These reads rely on SetColor having just filled uiColor_script's color fields from newInfo.
    startBtn.color = uiColor_script.btnMenuColor;
    for (var a = 0; a < wordsImage_normal.Length; a++)
      wordsImage_normal[a].color = uiColor_script.stackLetter_normal;
    for (var a = 0; a < wordsImage_selected.Length; a++)
      wordsImage_selected[a].color = uiColor_script.stackLetter_selected;
    wordsImage_help.color = uiColor_script.guideColor;

    showWord_bg.color = uiColor_script.wordHolder_LayerBack;
    showWord_top.color = uiColor_script.wordHolder_LayerTop;
    base_background.color = uiColor_script.base_LayerBack;
    base_foreground.color = uiColor_script.base_LayerTop;
  }
}
