/*
 * Computes anchorMax once in Awake as twice its own value minus the safe area's, so 1 and 0.9 give
 * 1.1. It applies that value on each enable.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using Crystal;


using UnityEngine;
using UnityEngine.UI;



public class IgnoreSafeArea : MonoBehaviour
{
    RectTransform rectTransform;
    Vector2 anchorMax;



    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        anchorMax = rectTransform.anchorMax * 2 - SafeArea.saferArea_rectTransfrom.anchorMax;
    }
    void OnEnable()
    {
        rectTransform.anchorMax = anchorMax;
    }
}
