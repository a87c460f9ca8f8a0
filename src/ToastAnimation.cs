/*
 * Turns its own GameObject off once five seconds pass since it was enabled or SetTimer was last
 * called, so each new toast restarts the countdown.
 */
using UnityEngine;

public class ToastAnimation : MonoBehaviour {
  private float timeToast_duration = 5f;
  private float timeToast_start;

  private void Update() {
    CheckDuration();
  }

  private void OnEnable() {
    SetTimer();
  }

  public void SetTimer() {
    timeToast_start = Time.time;
  }

  private void CheckDuration() {
    if (Time.time - timeToast_start > timeToast_duration)
      gameObject.SetActive(false);
  }

  private void ObjectDeactive() {
    gameObject.SetActive(false);
  }
}
