/*
 * Fades an old background out over 0.3 seconds, then destroys it and deactivates itself. SetData
 * starts each fade by activating this object, and Update runs the fade every frame while it is
 * active.
 */
using UnityEngine;

public class BackgroundFadeController : MonoBehaviour
{
    private float fadeTime_duration = 0.3f;
    private GameObject oldBackground;
    private float fadeTime_start;

    private void Update()
    {
        FadeController();
    }

    public void SetData(GameObject targetOldBackground)
    {
        // A second SetData during a running fade destroys the background still fading, so only the
        // newest old background fades.
        if (gameObject.activeSelf && oldBackground != null)
        {
            Destroy(oldBackground);
        }

        oldBackground = targetOldBackground;
        fadeTime_start = Time.time;
        gameObject.SetActive(true);
    }

    private void FadeController()
    {
        // For example, 0.15 s after the start the alpha is 1 - 0.15 / 0.3 = 0.5, and it drops
        // below 0 after 0.3 s.
        float fadeAmount = 1 - ((Time.time - fadeTime_start) / fadeTime_duration);

        oldBackground.GetComponent<CanvasGroup>().alpha = fadeAmount;

        if (fadeAmount < 0)
        {
            Destroy(oldBackground);
            gameObject.SetActive(false);
        }
    }
}
