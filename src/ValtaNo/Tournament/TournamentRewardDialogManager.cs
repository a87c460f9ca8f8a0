/*
 * Drives the dialog that pays out a finished tournament's coin reward. When enabled, it refreshes
 * the player standings, fills its labels from the tournament data source, and re-runs that fill on
 * every localization event. It also registers itself as a localization parameter source so
 * localized text can include the player's rank and the player count. CanShow gates whether the
 * dialog should appear, and OnCollectBtn grants the coins and moves on to the next menus.
 */
using ValtaNo.Tournament;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace ValtaNo.Tournament
{
    public class TournamentRewardDialogManager : MonoBehaviour, ILocalizationParamsManager
    {

        public TournamentDataSourceBase tournamentDataSource;
        public CoinInfo coinInfo_script;
        public ButtonManager buttonManager_script;
        public Image buttonImage;

        public TextMeshProUGUI DescriptionText, CollectBtnText, TitleText, ResultText;

        /// <summary>
        /// Gives all four labels the data source's dialog title font and sets their text from the
        /// data source's strings, so a language change refreshes both font and wording.
        /// </summary>
        public void UpdateTexts()
        {
            TMP_FontAsset fontAsset = this.tournamentDataSource.DialogTitleFont;
            this.DescriptionText.font = fontAsset;
            this.TitleText.font = fontAsset;
            this.CollectBtnText.font = fontAsset;
            this.ResultText.font = fontAsset;
            this.DescriptionText.text = this.tournamentDataSource.RewardDialogDescription;
            this.CollectBtnText.text = this.tournamentDataSource.RewardDialogCollectBtn;
            this.TitleText.text = this.tournamentDataSource.TournamentTitle;
            this.ResultText.text = this.tournamentDataSource.TournamentButtonSubTitleFinished;
        }

        public void OnEnable()
        {
            this.tournamentDataSource.updatePlayers();
            this.UpdateTexts();
            // Removing the handler before adding it keeps one subscription even if OnEnable runs
            // several times without OnDisable.
            LocalizationManager.OnLocalizeEvent -= this.UpdateTexts;
            LocalizationManager.OnLocalizeEvent += this.UpdateTexts;
            if (!LocalizationManager.ParamManagers.Contains(this))
            {
                LocalizationManager.ParamManagers.Add(this);
                // LocalizeAll runs only right after registering, so existing localized text is
                // re-rendered with this manager's rank and count values.
                LocalizationManager.LocalizeAll(true);
            }
        }

        public void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= this.UpdateTexts;
            LocalizationManager.ParamManagers.Remove(this);
        }

        public bool checkConnection() => Application.internetReachability != NetworkReachability.NotReachable;

        /// <summary>
        /// Any other name returns null.
        /// </summary>
        public virtual string GetParameterValue(string ParamName)
        {
            if (ParamName == "Tournament_MyRank")
            {
                return this.tournamentDataSource.myCurrentRank.ToString();
            }
            if (ParamName == "Tournament_PlayersCount")
            {
                return this.tournamentDataSource.Max_Count.ToString();
            }
            return null;
        }

        public void OnCollectBtn()
        {
            // The coin amount comes from getCoins for the player's current rank, and the splash
            // starts at the collect button's position.
            this.coinInfo_script.Coin_IncreaseSplash(this.buttonImage.transform.position, this.tournamentDataSource.getCoins(this.tournamentDataSource.myCurrentRank));

            // SetNextMenu is called with main first and tournament second.
            this.buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.main);
            this.buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.tournament);
        }

        /// <summary>
        /// Standings are refreshed first so the rank check uses current data. For example, with a
        /// start of 10:00 and a duration of 90 minutes, it returns false before 11:30. After that
        /// it needs a connection, ResultShown still false, and myCurrentRank no greater than
        /// MaxAwardRank.
        /// </summary>
        public bool CanShow()
        {
            this.tournamentDataSource.updatePlayers();
            return this.checkConnection() && !this.tournamentDataSource.ResultShown &&
                System.DateTime.Now >= tournamentDataSource.startDateTime.AddMinutes(tournamentDataSource.durationInMinutes)
                && tournamentDataSource.myCurrentRank <= tournamentDataSource.MaxAwardRank;
        }
    }
}
