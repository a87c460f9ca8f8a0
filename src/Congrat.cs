/*
 * Spreads the letters of a localized congratulation word over a fixed row of text slots, each with
 * a shadow, and centres the row horizontally. On enable, the first call records the row's y/z and
 * the letter spacing from the scene layout. Every enable then recomputes the letters and
 * positions. Slots beyond the word's length are hidden.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class Congrat : MonoBehaviour
{
    public LocalizedString congratString_localize;
    
    public RTLTextMeshPro[] congratTexts;
    public GameObject[] congratShadows;
    
    /// <summary>
    /// Guards SaveStartPos so the layout is measured only once; positions written by SetStartPos
    /// are not re-measured later.
    /// </summary>
    bool isStartPosSet;
    Vector3 alphabet_midPos;
    float alphabet_xDiff;
    Vector3 shadow_midPos;

    void OnEnable()
    {
        SaveStartPos();  
        SetStartPos();
    }

    void SaveStartPos()
    {
        if(isStartPosSet)
            return;
        
        Vector3 alphabet_startPos = congratTexts[0].transform.parent.position;
        alphabet_midPos = new Vector3(0,alphabet_startPos.y, alphabet_startPos.z);
        // Spacing is the x gap between the first two letter texts, so at least two slots must
        // exist.
        alphabet_xDiff = Mathf.Abs(congratTexts[0].transform.position.x - congratTexts[1].transform.position.x);
        
        Vector3 shadow_startPos = congratShadows[0].transform.position;
        shadow_midPos = new Vector3(0,shadow_startPos.y, shadow_startPos.z);
        
        isStartPosSet = true;

    }
    void SetStartPos()
    {
        int congrat_length = congratString_localize.ToString().Length;
        // The sign flips the direction of the row, so the first character goes on the right for
        // right-to-left languages and on the left otherwise.
        int rightTwoLeftSign = LocalizationManager.IsRight2Left? 1: -1;
        
        string congratString_forShow = LocalizationManager.IsRight2Left?
        I2Helper.FromTerm(congratString_localize.mTerm , true): congratString_localize.ToString();
        
        for (int i = 0; i < congratTexts.Length; i++)
        {
            if (congrat_length > i)
            {
                //shadow and alphabet
                congratTexts[i].transform.parent.gameObject.SetActive(true);
                congratTexts[i].text = congratString_forShow.Substring(i,1);
                // Offsets are centred on x = 0. For a 3-letter word with spacing 1 and
                // left-to-right text (sign -1), i = 0, 1, 2 give -1, 0, 1.
                float alphabet_newPos = rightTwoLeftSign * (congrat_length - 2 * i -1)*alphabet_xDiff/2f;
                congratTexts[i].transform.parent.position = new Vector3(alphabet_newPos, alphabet_midPos.y, alphabet_midPos.z);

                congratShadows[i].SetActive(true);
                congratShadows[i].transform.position = new Vector3(alphabet_newPos, shadow_midPos.y, shadow_midPos.z);
            }
            else
            {
                congratTexts[i].transform.parent.gameObject.SetActive(false);
                congratShadows[i].SetActive(false);    
            }
            
        }
        
    }
    
}
