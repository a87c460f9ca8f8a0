/*
 * One letter tile of the game title. It places itself on a grid measured in its own width and
 * colours its background from the stored title colour.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;


public class GameNameCell : MonoBehaviour
{
    public RTLTextMeshPro alphabetText;
    public RectTransform objectRect;
    public Image backgroundImage;

    public void SetInfo(string alphabet, int xFactor, int yFactor, int rtlFactor, float startXPos)
    {
        alphabetText.text = alphabet;

        float width = objectRect.rect.width;

        // x is (column + 0.5) × width, mirrored by rtlFactor, and each row sits 0.95 × width
        // lower. For example, column 2 at width 100, left to right, gives x = 250 + startXPos.
        objectRect.anchoredPosition = new Vector2((xFactor + 0.5f) * rtlFactor, yFactor * 0.95f) * width
                                      + Vector2.right * startXPos;

        Color thisColor;
        // The stored colour has no '#', so one is added before parsing.
        ColorUtility.TryParseHtmlString("#" + GameNamePack.gameNameColor, out thisColor);
        backgroundImage.color = thisColor;
    }

    public void ObjectActivation(bool active)
    {
        gameObject.SetActive(active);
    }
}
