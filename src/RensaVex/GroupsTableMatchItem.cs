/*
 * Fills one match row of a group table from its assigned match. Both team long names are always
 * shown, but the scores and separator appear only when status is 1. It runs on Start, and
 * selectTextFields can be called again to refresh the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RensaVex
{
    public class GroupsTableMatchItem : MonoBehaviour
    {
        public ChampionShipMatch match;
        public Text teamName1;
        public Text teamName2;
        public Text teamScore1;
        public Text teamScore2;
        public Text teamScoreSeperator;

        // Use this for initialization
        void Start()
        {
            selectTextFields();
        }

        public void selectTextFields()
        {
            teamName1.text = string.Empty + match.team1.footballTeam.longName;
            teamName2.text = string.Empty + match.team2.footballTeam.longName;
            if (match.status == 1)
            {
                teamScore1.text = string.Empty + match.team1Score;
                teamScore2.text = string.Empty + match.team2Score;
                teamScoreSeperator.text = "-";
            }
            else
            {
                // Any status other than 1 blanks all three score fields rather than leaving
                // earlier text in place.
                teamScore1.text = string.Empty;
                teamScore2.text = string.Empty;
                teamScoreSeperator.text = string.Empty;
            }
        }
    }
}
