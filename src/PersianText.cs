/*
 * A UI Text whose getter reshapes the stored raw string with ArabicFixer for display and can wrap
 * each character in its own color tag. The setter stores the raw value in both lastText and m_Text
 * after replacing the Persian ye with the Arabic ye.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using ArabicSupport;



public class PersianText : Text
{
    public string lastText;
    public bool multiColor;
    public override string text
    {
        get
        {
            string fixedText = ArabicFixer.Fix(lastText, true, true);

            if (multiColor)
            {
                string newText = "";
                float hue = 0;
                // Hues run from 1/length up to 1, so 4 characters get 0.25, 0.5, 0.75 and 1; each
                // character keeps the text's own alpha.
                float hueStep = 1f / fixedText.Length;
                for (int i = 0; i < fixedText.Length; i++)
                {
                    Color c = Color.HSVToRGB(hue += hueStep, 1, 1);
                    c.a = color.a;
                    newText += "<color=#" + ColorUtility.ToHtmlStringRGBA(c) + ">" + fixedText.ToCharArray()[i].ToString() + "</color>";
                }
                return newText;
            }
            else
                return fixedText;
        }


        set
        {
            if (string.IsNullOrEmpty(value))
            {
                // Empty input only clears the text and marks it for redraw when there was text
                // before.
                if (string.IsNullOrEmpty(m_Text))
                    return;
                m_Text = "";
                lastText = "";

                SetVerticesDirty();
            }
            else if (m_Text != value)
            {
                lastText = value.Replace('ی', 'ي');
                m_Text = lastText;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }



}
