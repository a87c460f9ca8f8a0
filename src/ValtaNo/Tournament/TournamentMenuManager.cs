using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace ValtaNo.Tournament
{
    /// <summary>
    /// The tournament menu: its title and the standings by rank, the player's own row among them.
    /// </summary>
    public class TournamentMenuManager : MonoBehaviour
    {
        public TournamentDataSourceBase tournamentDataSource;
        public LocalizedString youI2Text;
        public TextMeshProUGUI TitleText;
        public Transform listParent;
        public TextMeshProUGUI rowPref;

        public void OnEnable()
        {
            this.tournamentDataSource.updatePlayers();
            this.TitleText.text = this.tournamentDataSource.TournamentTitle;
            var rows = this.tournamentDataSource.players.OrderByDescending(x => x.points).Select(x => x.name + " " + x.points).ToList();
            // The player goes ahead of those with as many points, as the rank counts only those with more.
            rows.Insert(this.tournamentDataSource.myCurrentRank - 1, this.youI2Text + " " + this.tournamentDataSource.myPoints);
            for (int i = this.listParent.childCount; i < rows.Count; i++)
            {
                Instantiate(this.rowPref, this.listParent);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                this.listParent.GetChild(i).GetComponent<TextMeshProUGUI>().text = (i + 1) + ". " + rows[i];
            }
        }
    }
}
