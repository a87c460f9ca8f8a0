/*
 * Fades one menu button in or out through its parent CanvasGroup and blends its colour between
 * themes, both timed from FixedUpdate. ButtonManager calls AlphaRestart to show or hide the
 * button, and ColorStart or ColorRestart to set or blend its colour. A fade-out that reaches zero
 * first completes any running colour blend and then deactivates the button and its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    [HideInInspector] public bool isOn;

    private float alphaTime_start;
    /// <summary>
    /// AlphaRestart sets this to the on or off duration, so a fade-in takes 0.5 s and a fade-out
    /// 0.2 s.
    /// </summary>
    private float alphaTime_duration;
    private float alphaTime_duration_on = 0.5f;
    private float alphaTime_duration_off = 0.2f;

    private CanvasGroup parentCanvas;
    private GameObject parentObject;

    // #########################################

    private bool isColor;
    private float colorTime_duration = 1.5f;

    private Color currentColor;
    private Color nextColor;

    /// <summary>
    /// Start time of a colour blend, which runs for 1.5 s from currentColor to nextColor.
    /// </summary>
    private float colorTime_start;

    private Image basicImage;
    /// <summary>
    /// When set, this image is coloured instead of the Image on the parent.
    /// </summary>
    public Image otherBasicImage;

    /// <summary>
    /// Background buttons ignore every colour call.
    /// </summary>
    public bool isBackgroundButton;


    // #########################################

    void Start()
    {
        parentCanvas = gameObject.transform.parent.GetComponent<CanvasGroup>();
        // The parent stays invisible until AlphaRestart fades it in.
        parentCanvas.alpha = 0;

        parentObject = gameObject.transform.parent.gameObject;
    }

    private void FixedUpdate()
    {
        // Both run only while this button object is active, so deactivating it stops the fade and
        // the colour blend.
        AlphaController();
        ColorController();
    }

    // #####################  Op  ###################

    public void AlphaRestart(bool onBool)
    {
        isOn = onBool;
        alphaTime_duration = isOn ? alphaTime_duration_on : alphaTime_duration_off;

        // A button that is already almost fully shown keeps its alpha instead of restarting the
        // fade from 0; a fade-out that just began turns into a fade-in from its current alpha.
        if (isOn && parentObject != null && parentObject.activeSelf && parentCanvas.alpha > 0.95f)
        {
            // For example, with alpha 0.98 and a 0.5 s duration the start is moved 0.49 s back, so
            // the next step computes about 0.98 again and keeps rising.
            alphaTime_start = Time.time - parentCanvas.alpha * alphaTime_duration;
            return;
        }

        // A hidden button stays hidden instead of showing again to fade out.
        if (!isOn && parentObject != null && !parentObject.activeSelf)
        {
            return;
        }

        alphaTime_start = Time.time;

        // Both the controller and its parent must be active, so that FixedUpdate runs the fade and
        // the button can be seen.
        gameObject.SetActive(true);
        gameObject.transform.parent.gameObject.SetActive(true);
    }

    private void AlphaFinish()
    {
        gameObject.SetActive(false);
    }

    private void AlphaController()
    {
        // For example, 0.1 s into a 0.2 s fade-out gives 0.5, and the line below flips it to 1 -
        // 0.5 = 0.5.
        float alphaAmount = (Time.time - alphaTime_start) / alphaTime_duration;

        if (!isOn)
        {
            alphaAmount = 1 - alphaAmount;
        }

        parentCanvas.alpha = alphaAmount;

        // After a full fade-in only this controller object is turned off, which stops its updates
        // while the parent stays shown. A running colour blend keeps it active until the blend
        // ends.
        if (alphaAmount > 1 && !isColor)
        {
            AlphaFinish();
            return;
        }

        if (alphaAmount < 0)
        {
            // A blend cut short by hiding jumps straight to its target, so the button has the
            // right colour when it is shown again.
            Color_SetLastAction();

            AlphaFinish();
            parentObject.SetActive(false);
        }
    }

    // #####################  Color  ####################

    public void ColorStart(Color startColor)
    {
        if (isBackgroundButton) return;

        currentColor = startColor;

        // The image is looked up only here, so a button that never got ColorStart has no image for
        // ColorRestart to colour.
        basicImage = otherBasicImage != null ? otherBasicImage : gameObject.transform.parent.GetComponent<Image>();
        if (basicImage != null) basicImage.color = startColor;
    }


    public void ColorRestart(Color nextColor)
    {
        if (isBackgroundButton) return;

        // An inactive button does not run ColorController, so it takes the new colour at once.
        if (gameObject.activeSelf == false)
        {
            currentColor = nextColor;
            if (basicImage != null) basicImage.color = nextColor;

            return;
        }

        colorTime_start = Time.time;
        this.nextColor = nextColor;
        isColor = true;
    }

    private void ColorController()
    {
        if (isColor == false)
        {
            return;
        }

        float colorAmount = (Time.time - colorTime_start) / colorTime_duration;

        // Color.Lerp clamps its factor, so after 1.5 s the colour holds at nextColor until
        // Color_SetLastAction settles it.
        if (basicImage != null) basicImage.color = Color.Lerp(currentColor, nextColor, colorAmount);

        if (colorAmount > 1)
        {
            Color_SetLastAction();
        }
    }

    private void Color_SetLastAction()
    {
        if (isColor)
        {
            currentColor = nextColor;

            if (basicImage != null) basicImage.color = nextColor;

            isColor = false;
        }
    }

    // ####################################################

    public void BlinkAlpha(float alphaAmount)
    {
        // The canvas is set in Start, so a blink before Start only logs an error.
        if (parentCanvas != null)
        {
            parentCanvas.alpha = alphaAmount;
        }
        else
        {
            Debug.LogError(">>> this fucking Canvas is Null ");
        }
    }
}
