using System;
using UnityEngine;

/// <summary>
/// A letter flying from a board tile to its slot in the top board or to the bonus pot button. It
/// raises OnDestroyEvent with its letter index when it arrives, then goes away.
/// </summary>
public class AnimatedLetterPrefab : MonoBehaviour
{
    public RTLTMPro.RTLTextMeshPro letterText;
    public RectTransform rectTransform;

    /// <summary>
    /// Flight time in seconds; each later letter starts orderDelay after the one before it.
    /// </summary>
    public float flightTime = 0.3f;
    public float orderDelay = 0.05f;

    public event Action<int> OnDestroyEvent;

    Vector3 from, to, anchor;
    Vector2 fromSize, toSize;
    bool toPot;
    int letterIndex;
    float delay;
    float dt;

    public AnimatedLetterPrefab Create(Transform parent, Vector3 from, Vector3 to, Vector3 anchor, Vector2 fromSize,
        Vector2 toSize, char letter, bool toPot, int letterIndex, int order)
    {
        AnimatedLetterPrefab animatedLetter = Instantiate(this, parent);
        animatedLetter.OnDestroyEvent = null;
        animatedLetter.from = from;
        animatedLetter.to = to;
        animatedLetter.anchor = anchor;
        animatedLetter.fromSize = fromSize;
        animatedLetter.toSize = toSize;
        animatedLetter.toPot = toPot;
        animatedLetter.letterIndex = letterIndex;
        animatedLetter.delay = order * orderDelay;
        animatedLetter.dt = 0;

        animatedLetter.letterText.text = letter.ToString();
        animatedLetter.transform.position = from;
        animatedLetter.rectTransform.sizeDelta = fromSize;
        animatedLetter.gameObject.SetActive(true);
        return animatedLetter;
    }

    void Update()
    {
        dt += Time.deltaTime;
        float t = Mathf.Max(0, Mathf.Min(1, (dt - delay) / flightTime));

        // Letters for the top board curve through the anchor above the word's first tile; letters
        // for the pot fly straight.
        Vector3 position = Vector3.Lerp(from, to, t);
        if (!toPot)
        {
            position = Vector3.Lerp(Vector3.Lerp(from, anchor, t), Vector3.Lerp(anchor, to, t), t);
        }
        transform.position = position;
        rectTransform.sizeDelta = Vector2.Lerp(fromSize, toSize, t);

        if (t >= 1)
        {
            enabled = false;
            if (OnDestroyEvent != null)
                OnDestroyEvent(letterIndex);
            Destroy(gameObject);
        }
    }
}
