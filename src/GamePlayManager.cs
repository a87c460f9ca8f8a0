/*
 * Colours the two base layer images from the shared UI colour asset on enable, on each colour
 * event and when words are shown. After the show-words event it waits half a second and then
 * raises the event that shows the game-play buttons.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;
using System.Collections;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;



public class GamePlayManager : MonoBehaviour
{
	public RectTransform rectTransform;
	public GameEvent showWordsEvent, showGamePlayButtonsEvent;

	public UIColor uiColor;

	public Image baseTopLayer, baseBackLayer;
	public GameEvent UIColorEvent;

	void OnEnable() {

		baseTopLayer.color = uiColor.base_LayerTop;
		baseBackLayer.color = uiColor.base_LayerBack;

		showWordsEvent.RegisterListener(OnShowWords);
		UIColorEvent.RegisterListener(OnUIColorChanged);

	}

	void OnDisable() {
		showWordsEvent.UnRegisterListener(OnShowWords);
		UIColorEvent.UnRegisterListener(OnUIColorChanged);

	}

	private void OnShowWords(params object[] parameters) {
		baseTopLayer.color = uiColor.base_LayerTop;
		baseBackLayer.color = uiColor.base_LayerBack;

		StartCoroutine(ShowGameButtons(0.5f));
	}

	public void OnUIColorChanged(params object[] parameters) {
		baseTopLayer.color = uiColor.base_LayerTop;
		baseBackLayer.color = uiColor.base_LayerBack;
	}


	/// <summary>
	/// Deactivating this GameObject before the delay ends stops the coroutine, so the buttons event
	/// is not raised.
	/// </summary>
	IEnumerator ShowGameButtons(float delay) {
		yield return new WaitForSeconds(delay);

		showGamePlayButtonsEvent.Raise();
	}
}
