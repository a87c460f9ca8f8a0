using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace ValtaNo.Tournament
{
    /// <summary>
    /// Texts, fonts, timing and standings of the tournament. The player's points and flags are kept
    /// in PlayerPrefs per tournament, so a new start time begins afresh.
    /// </summary>
    [CreateAssetMenu(menuName = "Tournament/DataSource")]
    public class TournamentDataSourceBase : ScriptableObject
    {
        public Tournament_RemoteConfigData tournament_data;

        public TMP_FontAsset DialogTitleFont;
        public TMP_FontAsset TournamentTitleFont;

        public LocalizedString TournamentTitle;
        public LocalizedString StartTournamentDialogDescription;
        public LocalizedString TournamentButtonSubTitleFinished;
        public LocalizedString RewardDialogDescription;
        public LocalizedString RewardDialogCollectBtn;

        /// <summary>
        /// Coins of rank 1, 2, ...; ranks past the list get nothing.
        /// </summary>
        public List<int> rankCoins = new List<int>();
        public List<TournamentPlayer> players = new List<TournamentPlayer>();

        public int durationInMinutes => tournament_data.data.durationInMinutes;
        public DateTime startDateTime => tournament_data.data.startDateTime;

        public int MaxAwardRank => rankCoins.Count;
        public int Max_Count => players.Count + 1;
        public int myCurrentRank { get; private set; }

        private string savePrefix => "Tournament_" + startDateTime.Ticks + "_";

        public int myPoints
        {
            get { return PlayerPrefs.GetInt(savePrefix + "points", 0); }
            set { PlayerPrefs.SetInt(savePrefix + "points", value); }
        }

        public bool FirstTime
        {
            get { return PlayerPrefsX.GetBool(savePrefix + "firstTime", true); }
            set { PlayerPrefsX.SetBool(savePrefix + "firstTime", value); }
        }

        public bool ResultShown
        {
            get { return PlayerPrefsX.GetBool(savePrefix + "resultShown", false); }
            set { PlayerPrefsX.SetBool(savePrefix + "resultShown", value); }
        }

        /// <summary>
        /// The rank is one more than the number of players ahead; a tie keeps the better rank.
        /// </summary>
        public void updatePlayers()
        {
            int points = myPoints;
            myCurrentRank = 1 + players.Count(x => x.points > points);
        }

        public int getCoins(int rank) =>
            rank >= 1 && rank <= rankCoins.Count ? rankCoins[rank - 1] : 0;
    }

    [Serializable]
    public class TournamentPlayer
    {
        public string name;
        public int points;
    }
}
