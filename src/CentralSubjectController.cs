/*
 * Shows the current level's name in the UI text colour and plays a presentation sound, both on
 * enable and on each next-level event. The next-level event also fires the animator's start
 * trigger.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;


using UnityEngine;
using UnityEngine.UI;



public class CentralSubjectController : MonoBehaviour
{
	public RTLTMPro.RTLTextMeshPro centralSubjectText;
	public GameEvent showWordsEvent, gotoNextLevelEvent;
	public Animator animator;
	public LevelHolder levelHolder;
	public UIColor uiColor;
	public GameEvent CreateStackBoardEvent;

	public VerticalLayoutGroup verticalLayoutGroup;


	private void setTexts() {
		centralSubjectText.color = uiColor.textColor;
		centralSubjectText.text = levelHolder.currentLevel.levelName;
		AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_subjectPresent);

	}

	private void OnEnable()
	{
		gotoNextLevelEvent.RegisterListener(OnGotoNextLevel);
		setTexts();
	}

	private void OnDisable() {
		gotoNextLevelEvent.UnRegisterListener(OnGotoNextLevel);
	}

	void OnGotoNextLevel(params object[] parameters) {
		setTexts();
		animator.SetTrigger("start");
	}

	/// <summary>
	/// The layout group is re-enabled before the board event is raised; StartShowWords disables it
	/// before raising the show-words event.
	/// </summary>
	void StartLevel()
	{
		verticalLayoutGroup.enabled = true;
		CreateStackBoardEvent.Raise();
	}

	void StartShowWords()
	{
		verticalLayoutGroup.enabled = false;
		showWordsEvent.Raise();
	}
}
