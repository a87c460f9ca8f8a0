// Stand-in for TextMesh Pro: a UI text component keeping its text, colour, font and font size, with
// text bounds measured from the text (a glyph is half the font size wide, a line one font size high)
// and auto-sizing that fits the text into its RectTransform.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TextMeshProUGUI : Graphic
    {
        const float glyphWidth = 0.5f, fontSizeMin = 18, fontSizeMax = 72;

        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36;
        public bool enableAutoSizing;

        public Bounds textBounds
        {
            get
            {
                Measure(out int longestLine, out int lines);
                return new Bounds { size = new Vector3(longestLine * glyphWidth * fontSize, lines * fontSize, 0) };
            }
        }

        public void ForceMeshUpdate()
        {
            Measure(out int longestLine, out int lines);
        }

        /// <summary>Counts the lines and the longest one; with auto-sizing also sets fontSize to fit the rect.</summary>
        void Measure(out int longestLine, out int lines)
        {
            longestLine = 0;
            lines = 0;
            if (!string.IsNullOrEmpty(text))
            {
                foreach (string line in text.Split('\n'))
                {
                    longestLine = Mathf.Max(longestLine, line.Length);
                    lines++;
                }
            }
            var rectTransform = transform as RectTransform;
            if (enableAutoSizing && lines > 0 && rectTransform != null)
            {
                Rect rect = rectTransform.rect;
                float fit = Mathf.Min(rect.height / lines, rect.width / (longestLine * glyphWidth));
                fontSize = Mathf.Max(fontSizeMin, Mathf.Min(fontSizeMax, fit));
            }
        }
    }
}
