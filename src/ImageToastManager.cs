/*
 * Plays a toast animation at random after some correct words. The odds depend on counts of wrong
 * and correct tries, which reset on enable and whenever words are shown. The toast object is
 * hidden when disabled.
 */
#pragma warning disable 0168
#pragma warning disable 0219


using System.Linq;

using UnityEngine;
using UnityEngine.UI;



public class ImageToastManager : MonoBehaviour
{
	public GameEvent WordFoundedEvent;
	public Animator animator;
	public LevelHolder currentLevel;
	public GameEvent WrongWordEvent, showWordsEvent;
	public GameObject toastObject;

	int wrongTry = 0;
	int correctTry = 0;
	int ContinuousCorrectTry = 0;

	private void OnEnable() {
		WordFoundedEvent.RegisterListener(OnNewWordFounded);
		WrongWordEvent.RegisterListener(OnWrongWord);
		showWordsEvent.RegisterListener(OnShowWords);
		Start();
	}

	private void OnDisable() {
		toastObject.SetActive(false);
		WordFoundedEvent.UnRegisterListener(OnNewWordFounded);
		WrongWordEvent.UnRegisterListener(OnWrongWord);
		showWordsEvent.UnRegisterListener(OnShowWords);
	}


	void OnShowWords(params object[] parameters) {
		Start();
	}

	public void OnWrongWord(params object[] parameters) {
		string word = parameters[0] as string;

		// Words shorter than three letters do not count as wrong and do not break the correct
		// streak.
		if (word.Length >= 3) {

			ContinuousCorrectTry = 0;
			wrongTry++;
		}
	}

	void runAnimation() {
		animator.SetTrigger("newToast");
		animator.SetTrigger("showToast");
	}

	public void OnNewWordFounded(params object[] parameters) {
		// Levels with three or fewer stack words never show a toast and leave the counters
		// unchanged.
		if (currentLevel.currentLevel.stackWords.Count <= 3) {
			return;
		}

		ContinuousCorrectTry++;

		correctTry++;

		string word = parameters[0] as string;

		// The chance is 60% for a first correct word with no wrong tries, and 50% from the second
		// correct word in a row. Otherwise it is 80%, but only after more than six wrong tries.
		// The wrong count resets afterwards.
		if (correctTry == 1 && wrongTry == 0) {
			if (Random.Range(0, 100) < 60) {
				runAnimation();
			}
		}
		else {
			if (ContinuousCorrectTry >= 2) {

				if (Random.Range(0, 100) < 50) {
					runAnimation();
				}

			}
			else {
				if (wrongTry > 6) {
					if (Random.Range(0, 100) < 80) {
						runAnimation();
					}
				}
			}
		}

		wrongTry = 0;
	}


	int _maxWordsLength = -1;
	private void Start() {
		_maxWordsLength = -1;
		wrongTry = 0;
		correctTry = 0;
		ContinuousCorrectTry = 0;
	}

	// Update is called once per frame
	private void Update()
	{

	}
}
