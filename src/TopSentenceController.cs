/*
 * A pooled text block for one sentence or sentence fragment on the top board. Created with font
 * size 0, it auto-sizes inside the given width and a height of 150, which the board uses for
 * measuring. Created with a font size, it fixes that size and shrinks its rect to the text bounds
 * plus 60 of width, so width reports the space it takes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopSentenceController : PooledMonobehaviour {
    Vector2 rectSize = new Vector2(0, 0);

    public RTLTMPro.RTLTextMeshPro sentenceText;
    public RectTransform rectTransform;

    public string sentence = "";

    void OnEnable()
    {
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public float width => rectTransform.sizeDelta.x;

    public float fontSize => sentenceText.fontSize;

    public TopSentenceController Create(Transform parent,Vector3 position, string sentence,float size,float fontSize=0)
    {
        TopSentenceController controller = Get<TopSentenceController>(parent,position);

        controller.rectTransform.sizeDelta = new Vector2(size, 150);
        controller.sentenceText.enableAutoSizing = fontSize==0;
        controller.sentenceText.fontSize = fontSize;
        controller.sentenceText.text = sentence;
        controller.sentence = sentence;
        controller.sentenceText.ForceMeshUpdate();
        if (fontSize != 0)
            controller.rectTransform.sizeDelta = controller.sentenceText.textBounds.size + new Vector3(60, 0, 0);
        return controller;
    }

    public void updateRectHeight(float y)
    {
        rectSize.x = rectTransform.sizeDelta.x;
        rectSize.y = y;
        rectTransform.sizeDelta = rectSize;
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        sentenceText.ForceMeshUpdate();
    }

    public float getAllPartsWidth(List<string> hiddenWords)
    {
        float sum = 0;
        foreach (var word in hiddenWords)
        {
            sum += word.Length*sentenceText.textBounds.size.y;
        }

        return sentenceText.textBounds.size.x+sum;
    }
}
