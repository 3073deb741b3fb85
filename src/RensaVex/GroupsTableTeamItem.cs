/*
 * Fills one standings row of a group table from its assigned team: name, points, wins, draws,
 * losses, goals for and against, and goal difference. It runs on Start and can be called again to
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RensaVex
{
    public class GroupsTableTeamItem : MonoBehaviour
    {
        public ChampionShipTeam team;
        public Text textTeamName;
        public Text textPts;
        public Text textWon;
        public Text textDraw;
        public Text textLost;
        public Text textF;
        public Text textA;
        public Text textGD;

        // Use this for initialization
        void Start()
        {
            selectTextFields();
        }

        public void selectTextFields()
        {
            textTeamName.text = string.Empty + team.footballTeam.longName;
            textPts.text = string.Empty + team.pts;
            textWon.text = string.Empty + team.won;
            textDraw.text = string.Empty + team.draw;
            textLost.text = string.Empty + team.lost;
            textF.text = string.Empty + team.f;
            textA.text = string.Empty + team.a;
            // Goal difference is derived as f minus a. For example, f 7 and a 3 gives 4, and f 2
            // and a 5 gives -3.
            textGD.text = string.Empty + (team.f - team.a);
        }
    }
}
