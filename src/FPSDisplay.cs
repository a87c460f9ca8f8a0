/*
 * Shows the frame time in milliseconds and the frame rate in the top-left corner, smoothed over
 * frames, in dark blue text sized to two percent of the screen height.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    private void Start()
    {
        Application.targetFrameRate = 300;
    }

    void Update()
    {

        // Moves the average a tenth of the way toward each new frame time; unscaled time keeps the
        // time scale out of it.
        this.deltaTime += (Time.unscaledDeltaTime - this.deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width;
         int h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = this.deltaTime * 1000.0f;
        float fps = 1.0f / this.deltaTime;
         string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        GUI.Label(rect, text, style);
    }
}
