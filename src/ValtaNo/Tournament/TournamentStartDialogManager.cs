/*
 * Runs the tournament start dialog, which shows the title, the description, a start-level button
 * and a live countdown to the tournament's end. Enabling it fills the labels, re-fills them on
 * each localization event, registers it as the parameter source for the current level number, and
 * starts the countdown coroutine. Disabling it unsubscribes, unregisters and stops that coroutine,
 * so each enable begins a fresh countdown.
 */
using ValtaNo.Tournament;
using System;
using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace ValtaNo.Tournament
{

    public class TournamentStartDialogManager : MonoBehaviour, ILocalizationParamsManager
    {
        public TextMeshProUGUI startLevelBtnText;
        public ButtonManager buttonManager_script;
        public LocalizedString levelI2Text;
        /// <summary>
        /// Read live from StartManager on each access, so the value is not fixed when the dialog
        /// opens.
        /// </summary>
        public int levelNumber => StartManager.levelNum_current;
        public TournamentDataSourceBase tournamentDataSource;
        public TextMeshProUGUI TitleText, TimerText, DescriptionText;
        /// <summary>
        /// Shared by all instances, so each tick waits on the same one-second object.
        /// </summary>
        private static WaitForSeconds waitForOneSecond = new WaitForSeconds(1);

        public void OnStartLevelBtn()
        {
            tournamentDataSource.FirstTime = false;
        }

        public void UpdateTexts()
        {
            // The button uses the dialog title font, while the other labels use the tournament
            // title font.
            this.startLevelBtnText.font = tournamentDataSource.DialogTitleFont;
            this.startLevelBtnText.text = levelI2Text.ToString();
            this.TitleText.text = tournamentDataSource.TournamentTitle;
            this.TitleText.font = tournamentDataSource.TournamentTitleFont;
            this.TimerText.font = tournamentDataSource.TournamentTitleFont;
            this.DescriptionText.font = tournamentDataSource.TournamentTitleFont;
            this.DescriptionText.text = this.tournamentDataSource.StartTournamentDialogDescription;
        }

        public bool checkConnection() => Application.internetReachability != NetworkReachability.NotReachable;

        private IEnumerator UpdateTimer()
        {
            var counter = 0;
            TimeSpan tournamentDuration = new TimeSpan(0, this.tournamentDataSource.durationInMinutes, 0);
            TimeSpan tournamentTimeRemaining = tournamentDuration - (System.DateTime.Now - this.tournamentDataSource.startDateTime);
            DateTime tournamentStartTime = this.tournamentDataSource.startDateTime;
            while (true)
            {
                // The connection is checked only when the counter reaches 6. That happens on the
                // 7th pass and on every 7th pass after it, so roughly every seven seconds. If the
                // connection is lost, the countdown stops.
                if (counter++ > 5)
                {
                    counter = 0;
                    if (!checkConnection())
                    {
                        break;
                    }
                }
                tournamentTimeRemaining = tournamentDuration - (System.DateTime.Now - tournamentStartTime);
                // Hours come from TotalHours, so they can go past 23. For example, a 120-minute
                // tournament started 30 min 15 s ago shows 01:29:45.
                TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)tournamentTimeRemaining.TotalHours, tournamentTimeRemaining.Minutes, tournamentTimeRemaining.Seconds);
                if (tournamentTimeRemaining.TotalSeconds <= 0)
                {
                    break;
                }
                yield return waitForOneSecond;
            }
            // This runs after either exit. The finished text replaces the timer only if the end
            // time has passed, so a loop that stopped on lost connection keeps showing its last
            // value.
            if (System.DateTime.Now >= tournamentDataSource.startDateTime.AddMinutes(tournamentDataSource.durationInMinutes))
            {
                TimerText.text = tournamentDataSource.TournamentButtonSubTitleFinished;
            }
            yield return null;
        }

        public void OnEnable()
        {
            this.UpdateTexts();
            LocalizationManager.OnLocalizeEvent -= this.UpdateTexts;
            LocalizationManager.OnLocalizeEvent += this.UpdateTexts;
            if (!LocalizationManager.ParamManagers.Contains(this))
            {
                LocalizationManager.ParamManagers.Add(this);
                LocalizationManager.LocalizeAll(true);
            }
            this.StartCoroutine(UpdateTimer());
        }

        public void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= this.UpdateTexts;
            LocalizationManager.ParamManagers.Remove(this);
            // Stops the countdown so it does not keep writing to the timer label while the dialog
            // is hidden.
            StopAllCoroutines();
        }

        public virtual string GetParameterValue(string ParamName)
        {
            if (ParamName == "Tournament_StartLevelNumver")
            {
                return this.levelNumber.ToString();
            }
            return null;
        }
    }
}
