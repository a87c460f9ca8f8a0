using System;
using UnityEngine;

/// <summary>
/// Sits on each background prefab; the colours the menus, buttons and board take while it is shown.
/// </summary>
public class BackgroundInfo : MonoBehaviour
{
    public BackgroundInfoClass info = new BackgroundInfoClass();
}

[Serializable]
public class BackgroundInfoClass
{
    [Header("Buttons")]
    public Color btnMenuColor;
    public Color btnGameColor;
    public Color btnGameColor_selected;

    [Header("UI Color")]
    public Color textColor;
    public Color stackLetter_normal;
    public Color stackLetter_selected;
    public Color guideColor;
    public Color wordHolder_LayerBack;
    public Color wordHolder_LayerTop;
    public Color base_LayerBack;
    public Color base_LayerTop;
}
