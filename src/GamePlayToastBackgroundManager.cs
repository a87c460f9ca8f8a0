/*
 * Keeps the background image in the normal stack-letter colour, set on enable and again on each
 * colour event, listening only while enabled.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;


using UnityEngine;
using UnityEngine.UI;



public class GamePlayToastBackgroundManager : MonoBehaviour
{
	public UIColor uiColor;
	public GameEvent colorEvent;
	public Image BGImage;
	private void OnEnable() {
		colorEvent.RegisterListener(OnColorChanged);
		BGImage.color = uiColor.stackLetter_normal;
	}

	private void OnDisable() {
		colorEvent.UnRegisterListener(OnColorChanged);
	}

	void OnColorChanged(params object[] parameters) {
		BGImage.color = uiColor.stackLetter_normal;
	}
}
