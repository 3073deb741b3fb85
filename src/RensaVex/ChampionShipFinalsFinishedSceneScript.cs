/*
 * Closes a championship. On Start it adds the pending bonus score to the championship total and
 * the pending bonus cash to the coins, then zeroes both pending values. It saves the total to
 * prefs, reports it to the leaderboard named by the selected field, and shows rank, bonus, total
 * and cash.
 */
using UnityEngine;
using UnityEngine.UI;
using JalderenUtils;

namespace RensaVex
{
	public class ChampionShipFinalsFinishedSceneScript : MonoBehaviour
	{
		public Text textResult;
		public Text textExtraBonus;
		public Text textTotalScore;
		public Text textEarnedCash;
		
		public int gTotalChampshipGameScore;

		// Use this for initialization
		void Start()
		{
			RensaVexChampionShipManager.getInstance().gTotalChampshipGameScore += RensaVexChampionShipManager.getInstance().lastChampShipBonusScore;
			RensaVexGameGlobals.getInstance().addCoinsToTotalCoins(RensaVexChampionShipManager.getInstance().lastChampShipBonusCash);
			
			// Zeroing after applying the bonuses means that loading this scene again adds nothing
			// more.
			RensaVexChampionShipManager.getInstance().lastChampShipBonusScore = 0;
			RensaVexChampionShipManager.getInstance().lastChampShipBonusCash = 0;
			
			gTotalChampshipGameScore = RensaVexChampionShipManager.getInstance().gTotalChampshipGameScore;
			
			JalderenPlayerPrefs.SetInt("gTotalChampshipGameScore", gTotalChampshipGameScore);			// for DB
			
			JalderenSocialUtil.getInstance().reportScore(gTotalChampshipGameScore, RensaVexGameGlobals.getInstance().selectedField.androidScoreBoardName);
			
			RensaVexGameGlobals.getInstance().previousScene = "championShipFinalsFinishedScene";
					
			showResult();
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		private void showResult()
		{
			// Adding to string.Empty turns each value into text.
			textResult.text = string.Empty + RensaVexChampionShipManager.getInstance().myRankAfterAllMatches;
			textExtraBonus.text = string.Empty + RensaVexChampionShipManager.getInstance().strLastChampShipBonusScore;
			textTotalScore.text = string.Empty + RensaVexChampionShipManager.getInstance().gTotalChampshipGameScore;
			textEarnedCash.text = string.Empty + RensaVexChampionShipManager.getInstance().strLastChampShipBonusCash;
		}
		
		public void goToStartScene()
		{
			Application.LoadLevel("startScene");
		}
		
		public void goToTableScene()
		{
			Application.LoadLevel("tableFinalsScene");
		}
	}
}
