/*
 * Shows the player's selected word in a coloured holder and drives its animator through an integer
 * state: 0 show, 1 wrong, 2 correct, 3 one letter. Holder and text colours come from uiColor and
 * are reapplied on each show and whenever UIColorEvent fires. The listener is registered on enable
 * and removed on disable, and AnimationEnd hides the holder again.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using I2.Loc;

public class SelectedWordController : MonoBehaviour
{
    public RTLTextMeshPro selectedWordText;
    public GameObject selectedWordObject;
    public Animator selectedWordAnimator;
    public Image wordHolderBackLayer;
    public Image wordHolderFrontLayer;
    public UIColor uiColor;
    public GameEvent UIColorEvent;
    void OnEnable()
    {
        // Starts hidden until showWord is called.
        selectedWordObject.SetActive(false);
        UIColorEvent.RegisterListener(OnUIColorChanged);
    }
    void OnDisable()
    {
        UIColorEvent.UnRegisterListener(OnUIColorChanged);
    }
    public void showWord(string text)
    {
        wordHolderBackLayer.color = uiColor.wordHolder_LayerBack;
        wordHolderFrontLayer.color = uiColor.wordHolder_LayerTop;
        selectedWordText.color = uiColor.textColor;
        selectedWordObject.SetActive(true);
        selectedWordAnimator.SetInteger("state", 0);
        selectedWordText.text = I2Helper.Localize(text);
    }

    public void OnUIColorChanged(params object[] parameters)
    {
        wordHolderBackLayer.color = uiColor.wordHolder_LayerBack;
        wordHolderFrontLayer.color = uiColor.wordHolder_LayerTop;
        selectedWordText.color = uiColor.textColor;
    }

    public void wrongWord()
    {
        selectedWordAnimator.SetInteger("state", 1);
    }
    public void correctWord()
    {
        selectedWordAnimator.SetInteger("state", 2);
    }
    public void oneLetter()
    {
        selectedWordAnimator.SetInteger("state", 3);
    }
    public void AnimationEnd()
    {
        selectedWordObject.SetActive(false);
    }

}
