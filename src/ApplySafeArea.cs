/*
 * On enable, copies only the upper anchor of the shared safe-area rect onto this object's
 * RectTransform.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using Crystal;


using UnityEngine;
using UnityEngine.UI;



public class ApplySafeArea : MonoBehaviour
{
	RectTransform rectTransform;

	void OnEnable()
	{
		rectTransform = GetComponent<RectTransform>();

		rectTransform.anchorMax = SafeArea.saferArea_rectTransfrom.anchorMax;
	}
}
