/*
 * Holds the UI colour set as a shared asset. SetColor overwrites every field with the matching
 * colour of a background entry, so the asset keeps the last applied background's colours until
 * SetColor runs again.
 */
using UnityEngine;

/// <summary>
/// Colours of the texts, board and word holder, taken from the chosen background.
/// </summary>
[CreateAssetMenu(menuName = "UIColor")]
public class UIColor : ScriptableObject
{
    public Color textColor;
    public Color stackLetter_normal;
    public Color stackLetter_selected;
    public Color guideColor;
    public Color wordHolder_LayerBack;
    public Color wordHolder_LayerTop;
    public Color base_LayerBack;
    public Color base_LayerTop;
    public Color btnMenuColor;

    /// <summary>
    /// Copies field by field, so a colour added to both classes needs its own line here.
    /// </summary>
    public void SetColor(BackgroundInfoClass info)
    {
        textColor = info.textColor;
        stackLetter_normal = info.stackLetter_normal;
        stackLetter_selected = info.stackLetter_selected;
        guideColor = info.guideColor;
        wordHolder_LayerBack = info.wordHolder_LayerBack;
        wordHolder_LayerTop = info.wordHolder_LayerTop;
        base_LayerBack = info.base_LayerBack;
        base_LayerTop = info.base_LayerTop;
        btnMenuColor = info.btnMenuColor;
    }
}
