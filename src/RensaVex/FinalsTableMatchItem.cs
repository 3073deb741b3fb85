/*
 * Shows one knockout match as two team names and, only when the match status is 1, the two scores;
 * for any other status the score fields are blanked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class FinalsTableMatchItem : MonoBehaviour 
	{
		
		public ChampionShipMatch match;
		
		public Text teamName1;
		public Text teamName2;
		public Text teamScore1;
		public Text teamScore2;
		
		// Use this for initialization
		void Start () 
		{
			
		}
		
		public void setTextFields(ChampionShipMatch match) 
		{
			this.match = match;
			
			// Prefixing string.Empty turns each value into its string form.
			teamName1.text = string.Empty + match.team1.footballTeam.longName;
			teamName2.text = string.Empty + match.team2.footballTeam.longName;
			if(match.status == 1) 
			{
				teamScore1.text = string.Empty + match.team1Score;
				teamScore2.text = string.Empty + match.team2Score;
			} 
			else 
			{
				teamScore1.text = string.Empty;
				teamScore2.text = string.Empty;
			}
		}
	}
}
