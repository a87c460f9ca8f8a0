/*
 * Pooled letter slot for a target word. Create sizes the slot as a square, sets its character and
 * resets the guide, animator and particle state. The TopGuide setter toggles the animator and
 * letter image, and fires the state trigger when turned on.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;


using UnityEngine;
using UnityEngine.UI;



public class TopWordLetterController : PooledMonobehaviour
{
	public RectTransform rectTransform;
	public RTLTMPro.RTLTextMeshPro letterText;

	public Animator animator;

	public GameObject letterImageObject;

	bool _TopGuide = false;
	public bool TopGuide {
		get { return _TopGuide; }
		set {
			_TopGuide = value;
			animator.enabled = value;
			letterImageObject.SetActive(value);
			if (value)
				animator.SetTrigger("state");
		}
	}

	/// <summary>
	/// Sets only the flag and the image, leaving the animator untouched.
	/// </summary>
	public void setTopGuideWithoutParticle(bool value)
	{
		_TopGuide = value;
		letterImageObject.SetActive(value);
	}
	public GameObject particleObject2;
	/// <summary>
	/// Reveals the letter image together with the particle object, without changing the TopGuide
	/// flag.
	/// </summary>
	public void setLetterWithParticle() {
		particleObject2.SetActive(true);
		letterImageObject.SetActive(true);
	}

	public TopWordLetterController Create(Transform parent, Vector3 position, float size, char letter) {
		TopWordLetterController controller = Get<TopWordLetterController>(parent, position, Quaternion.Euler(Vector3.zero));

		controller.rectTransform.sizeDelta = new Vector2(size, size);

		
		controller.letterText.text = letter + "";

		controller.transform.SetAsFirstSibling();

		controller.TopGuide = false;
		controller.animator.enabled = true;
		controller.particleObject2.SetActive(false);
		return controller;
	}



	// Update is called once per frame
	void Update()
	{

	}


}
