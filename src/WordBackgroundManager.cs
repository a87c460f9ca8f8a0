/*
 * Sizes a three-part background from this rect on enable, and optionally tints all three images
 * with the stack-letter colour, following colour events while enabled.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;


using UnityEngine;
using UnityEngine.UI;



public class WordBackgroundManager : MonoBehaviour
{
	public bool changeColor = true;
	public GameEvent UIColorEvent;
	public UIColor uiColor;

	Vector2 LeftRightDeltaSize = new Vector2(0, 0);
	Vector2 CenterDeltaSize = new Vector2(0, 0);

	public RectTransform leftRect, centerRect, rightRect;
	public Image leftImage, rightImage, centerImage;

	public RectTransform rectTransform;

	private void updateColor() {
		leftImage.color = rightImage.color = centerImage.color = uiColor.stackLetter_normal;
	}

	void OnEnable() {
		if (changeColor) {
			UIColorEvent.RegisterListener(OnUIColorChanged);
			updateColor();
		}
		// Sizes are read only on enable, so later changes to this rect do not resize the parts.
		LeftRightDeltaSize = rectTransform.sizeDelta;
		CenterDeltaSize = rectTransform.sizeDelta;

		// The ends are squares of the rect's height and the centre takes the rest; e.g. 300x50
		// gives 50x50 ends and a 200x50 centre.
		LeftRightDeltaSize.x = LeftRightDeltaSize.y;

		CenterDeltaSize.x = CenterDeltaSize.x - CenterDeltaSize.y * 2;

		rightRect.sizeDelta = leftRect.sizeDelta = LeftRightDeltaSize;
		centerRect.sizeDelta = CenterDeltaSize; 

	}
	public void OnDisable() {
		if (changeColor) {
			UIColorEvent.UnRegisterListener(OnUIColorChanged);
		}
	}

	public void OnUIColorChanged(params object[] parameters) {
		updateColor();
	}
}
