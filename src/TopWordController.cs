/*
 * Pooled controller for one target word row. Create builds one letter cell per character of the
 * main word, reversed unless localization is right-to-left, and sets the text, colour and found
 * state. When the word-found event carries this main word, an animated letter launches from each
 * touched stack cell to a letter slot. Each letter that lands lights its slot. Once all have
 * landed, the full word is shown and tournament points are raised.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;
using System.Collections;

using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;



public class TopWordController : PooledMonobehaviour
{
	public TopWordLetterController topWordLetterController;
	public List<TopWordLetterController> letters = new List<TopWordLetterController>();
	public GameObject wordObject;

	public RTLTMPro.RTLTextMeshPro wordText;
	List<StackCell> touchedWord = new List<StackCell>();
	public GameEvent WordFoundedEvent;
	public string mainWord;
	public AnimatedLetterPrefab animatedLetterPrefab;

	List<AnimatedLetterPrefab> animatedLetters = new List<AnimatedLetterPrefab>();

	public GameEvent UIColorEvent;
	public UIColor uiColor;

	public Animator animator;


	Transform animatedLettersParent;
	int destroyedAnimatedLetters = 0;

	public ValtaNo.Tournament.AddPointsEvent addTournamentPointsEvent;
	private void OnEnable() {
		WordFoundedEvent.RegisterListener(OnWordFounded);

		UIColorEvent.RegisterListener(OnUIColorChanged);
	}

	public override void OnDisable() {
		WordFoundedEvent.UnRegisterListener(OnWordFounded);
		UIColorEvent.UnRegisterListener(OnUIColorChanged);
		wordObject.SetActive(false);

		base.OnDisable();
	}

	float size;
	public float width {
		get {
			// Example: size 40 with 5 letters gives 40 * 5 + 10 = 210.
			return size * letters.Count + 10;
		}
	}
	public TopWordController Create(Transform parent, Vector3 position, string word,string mainWord, float size,bool founded) {
		// Configures the pooled instance returned by Get rather than this object, so each field
		// below is set on controller.
		TopWordController controller = Get<TopWordController>(parent, position, Quaternion.Euler(Vector3.zero));

		controller.size = size;

		controller.letters.Clear();

		foreach (char letter in (LocalizationManager.IsRight2Left ? mainWord : mainWord.Reverse<char>())) {
			controller.letters.Add(topWordLetterController.Create(controller.transform, Vector3.zero, size, letter));
		}

		// Rebuilds the layout right away, so the new letter cells are laid out now rather than at
		// the next layout pass.
		LayoutRebuilder.ForceRebuildLayoutImmediate(controller.gameObject.GetComponent<RectTransform>());

		controller.wordText.text = word;
		controller.mainWord = mainWord;
		controller.wordObject.SetActive(founded);
		controller.animator.SetBool("founded", founded);

		controller.wordText.color = uiColor.textColor;
		controller.animatedLetters.Clear();
		controller.destroyedAnimatedLetters = 0;
		return controller;
	}

	public void OnUIColorChanged(params object[] parameters) {
		wordText.color = uiColor.textColor;
	}

	public void OnWordFounded(params object[] parameters) {
		string word = parameters[0] as string;
		List<StackCell> touchedWord = parameters[1] as List<StackCell>;

		// Groups touched cells by column and sorts each column by row. Columns keep the order in
		// which they first appear in the touched list.
		IEnumerable<IGrouping<int, StackCell>> columns = touchedWord.GroupBy(x => x.gridCell.col);

		IEnumerable<IOrderedEnumerable<StackCell>> sortedColumns = columns.Select(group => group.OrderBy(y => y.gridCell.row));

		Transform parent = parameters[2] as Transform;

		if (word == mainWord) {
			animatedLetters.Clear();
			destroyedAnimatedLetters = 0;

			// Starts at slot 0 when I2Helper.IsRTL is true, otherwise at the last touched index,
			// and steps one slot per cell; e.g. 4 cells without RTL use slots 3, 2, 1, 0.
			int letterIndex = I2Helper.IsRTL ? 0 : touchedWord.Count - 1;
			int launchOrder = 0;

			foreach (var column in sortedColumns) {
				// Every letter gets the top of the first sorted column's first cell as a shared
				// reference point.
				StackCell FirstCell_Top = sortedColumns.ElementAt(0).ElementAt(0);


				foreach (var cell in column) {
					AnimatedLetterPrefab animatedLetter = animatedLetterPrefab.Create(parent,
						(cell.center).transform.position, letters[letterIndex].transform.position,
						FirstCell_Top.top_t.position, cell.rectTransform.sizeDelta,
						letters[letterIndex].rectTransform.sizeDelta, cell.letter,
						false,
						letterIndex, launchOrder);

					animatedLetter.OnDestroyEvent += OnAnimatedLetterDestroy;
					animatedLetters.Add(animatedLetter);

					launchOrder++;
					if (I2Helper.IsRTL) {
						letterIndex++;
					}
					else {
						letterIndex--;
					}
				}
			}
		}
	}

	private void OnAnimatedLetterDestroy(int letterIndex) {
		letters[letterIndex].setLetterWithParticle();

		destroyedAnimatedLetters++;

		// Compares against the number of letters launched by the last matching event, so ShowWord
		// starts only after all of them have landed.
		if (destroyedAnimatedLetters >= animatedLetters.Count) {
			//All animatedLetters have been destroyed
			StartCoroutine(ShowWord(0.4f));
		}
	}

	/// <summary>
	/// Waits 0.4 s and shows the word, then after another 0.6 s raises one point at the word's
	/// transform.
	/// </summary>
	IEnumerator ShowWord(float delay) {
		yield return new WaitForSeconds(delay);

		wordObject.SetActive(true);

		yield return new WaitForSeconds(0.6f);

		addTournamentPointsEvent.Raise(wordObject.transform, 1);
	}
}
