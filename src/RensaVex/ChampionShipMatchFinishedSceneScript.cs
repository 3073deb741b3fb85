/*
 * Shows the results of the last championship match from values held by the championship manager,
 * and loads a flag sprite for each team. continueChampionship chooses the next scene from the
 * elimination state, the game day and the continue flag.
 */
using UnityEngine;
using UnityEngine.UI;
using JalderenUtils;

namespace RensaVex
{
	public class ChampionShipMatchFinishedSceneScript : MonoBehaviour
	{
		public Text myTeamName;
		public Text oppTeamName;
		public Text myTeamScore;
		public Text oppTeamScore;
		
		public Text textFieldName;
		public Text textGameDay;
		public Text textMatchCrashScore;
		public Text textMatchGoalDiff;
		public Text textMatchRankDiff;
		public Text textMatchVictoryMultiplier;
		public Text textMatchCupScoreMultiplier;
		public Text textMatchTotalScore;
		public Text textEarnedCash;
		public Text textTotalChampScore;
		public UnityEngine.UI.Image flagMyTeamChampMatch;
		public UnityEngine.UI.Image flagOppTeamChampMatch;

		// Use this for initialization
		void Start()
		{
			RensaVexGameGlobals.getInstance().previousScene = "championShipMatchFinishedScene";
			// The "MinusOne" day name and number are shown, so the label names the day of the
			// match that just ended.
			textGameDay.text = RensaVexChampionShipManager.getInstance().getGameDayNameMinusOne() + RensaVexChampionShipManager.getInstance().getGameDayNameNumberMinusOne();
			// The field comes from the championship's own field id, not from the globals'
			// selectedField.
			textFieldName.text = RensaVexFieldManager.getInstance().gFieldList[RensaVexChampionShipManager.getInstance().gMyFieldId].name;
			
			setTextFields();
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		private void setTextFields()
		{
			myTeamName.text = RensaVexGameGlobals.getInstance().selectedMyFootballTeam.longName;
			oppTeamName.text = RensaVexGameGlobals.getInstance().selectedOppFootballTeam.longName;
			
			myTeamScore.text = string.Empty + RensaVexChampionShipManager.getInstance().myMatchGoalScore;
			oppTeamScore.text = string.Empty + RensaVexChampionShipManager.getInstance().opponentMatchGoalScore;
			
			textMatchCrashScore.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchCrashScore;
			textMatchGoalDiff.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchGoalDiff;
			// The label named for rank difference shows the opponent rank multiplier, and the cup
			// score label two lines below shows the field cash multiplier.
			textMatchRankDiff.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchOpponentRankMultiplier;
			textMatchVictoryMultiplier.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchVictoryMultiplier;
			textMatchCupScoreMultiplier.text = string.Empty + RensaVexChampionShipManager.getInstance().lastFieldCashMultiplier;
			textMatchTotalScore.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchTotalScore;
			textEarnedCash.text = string.Empty + RensaVexChampionShipManager.getInstance().lastMatchEarnedCash;
			textTotalChampScore.text = string.Empty + RensaVexChampionShipManager.getInstance().gTotalChampshipGameScore;

			// As in the briefing scene, flags load by flagId + 1, and the texture must exist
			// because its width is read at once.
			Texture2D myTeamFlagTexture = (Texture2D)Resources.Load("teams/flags/" + (RensaVexGameGlobals.getInstance().selectedMyFootballTeam.flagId + 1), typeof(Texture2D));
			Sprite myTeamSprite = Sprite.Create (myTeamFlagTexture, new Rect(0, 0, myTeamFlagTexture.width, myTeamFlagTexture.height), new Vector2(0.5f, 0.5f));
			flagMyTeamChampMatch.sprite = myTeamSprite;
			
			Texture2D oppTeamFlagTexture = (Texture2D)Resources.Load("teams/flags/" + (RensaVexGameGlobals.getInstance().selectedOppFootballTeam.flagId + 1), typeof(Texture2D));
			Sprite oppTeamSprite = Sprite.Create (oppTeamFlagTexture, new Rect(0, 0, oppTeamFlagTexture.width, oppTeamFlagTexture.height), new Vector2(0.5f, 0.5f));
			flagOppTeamChampMatch.sprite = oppTeamSprite;
		}
		
		public void goToGameScene()
		{
			Application.LoadLevel("gameScene");
		}
		
		public void goToTableScene()
		{
			// Days up to 4 open the group table, one more than the briefing scene allows for the
			// same choice.
			if (RensaVexChampionShipManager.getInstance().gGameDay <=4)
			{
				Application.LoadLevel("tableGroupsScene");
			}
			else
			{
				Application.LoadLevel("tableFinalsScene");
			}
		}
		
		/// <summary>
		/// Not eliminated before day 7: go to the next briefing. On day 7 or 8: continue when
		/// gChampGameContinue is set, otherwise end by rank. In every other case, including
		/// elimination before day 7 or any day past 8, clear the continue flag and return to the
		/// start scene. For example, elimination on day 5 takes the last branch, while elimination
		/// on day 7 still reaches the day 7 check.
		/// </summary>
		public void continueChampionship()
		{
			//şampiyonluk devam ediyorsa
			if(!RensaVexChampionShipManager.getInstance().isAmIEliminated && RensaVexChampionShipManager.getInstance().gGameDay < 7)
			{
            
				Application.LoadLevel("briefingScene");
			}
			//son grup maci yapildiysa yada 1. 3. maci yapildiysa
			else if(RensaVexChampionShipManager.getInstance().gGameDay == 7 || RensaVexChampionShipManager.getInstance().gGameDay == 8)
			{
				
				//paslar baskalariyla oynanacaksa
				if(RensaVexChampionShipManager.getInstance().gChampGameContinue)
				{
					Application.LoadLevel("briefingScene");
				}
				//paslar baskalari ile oynanmayacaksa yada type danger ise final bitmistir
				else
				{
					// A rank of 3 opens the finals-finished scene, which pays the bonus; a rank of
					// 4 or more returns to the start scene with no bonus screen.
					if(RensaVexChampionShipManager.getInstance().myRankAfterAllMatches < 4)
					{
						Application.LoadLevel("championShipFinalsFinishedScene");
					}
					else
					{
						Application.LoadLevel("startScene");
					}
				}
			}
			else
			{
				// Clearing the flag stops a later day 7 or 8 check from treating this championship
				// as still running.
				RensaVexChampionShipManager.getInstance().gChampGameContinue = false;
				Application.LoadLevel("startScene");
			}
		}
	}
}
