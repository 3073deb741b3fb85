/*
 * Fills the quick-match results screen once, on Start. The field and team names, goal scores and
 * score breakdown all come from the global singletons, and both team flags are loaded as sprites
 * from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class QuickMatchFinishedSceneScript : MonoBehaviour {
		
		public Text textFieldName;
		public Text teamName1;
		public Text teamName2;
		public Text teamScore1;
		public Text teamScore2;
		
		public Text textMatchCrashScore;
		public Text textMatchGoalDiff;
		public Text textMatchRankDiff;
		public Text textMatchVictoryMultiplier;
		public Text textMatchCupScoreMultiplier;
		public Text textMatchTotalScore;
		public Text textEarnedCash;
		
		public Image flagMyTeamChampMatch;
		public Image flagOppTeamChampMatch;
		// Use this for initialization
		void Start () {
			// Recorded so a scene opened from here, such as the garage with its back button, can
			// return to this one.
			RensaVexGameGlobals.getInstance().previousScene = "quickMatchFinishedScene";
			
			setTextFields();
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void goToStartScene(){
			Application.LoadLevel("startScene");
		}
		
		void setTextFields(){
			textFieldName.text = RensaVexGameGlobals.getInstance().selectedField.name;
			teamName1.text = RensaVexGameGlobals.getInstance().selectedMyFootballTeam.longName;
			teamName2.text = RensaVexGameGlobals.getInstance().selectedOppFootballTeam.longName;
			teamScore1.text = ""+RensaVexQuickMatchManager.getInstance().myMatchGoalScore;
			teamScore2.text = ""+RensaVexQuickMatchManager.getInstance().opponentMatchGoalScore;
			
			textMatchCrashScore.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchCrashScore;
			textMatchGoalDiff.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchGoalDiff;
			textMatchRankDiff.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchOpponentRankMultiplier;
			textMatchVictoryMultiplier.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchVictoryMultiplier;
			textMatchCupScoreMultiplier.text = ""+RensaVexQuickMatchManager.getInstance().lastFieldCashMultiplier;
			textMatchTotalScore.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchTotalScore;
			textEarnedCash.text = ""+RensaVexQuickMatchManager.getInstance().lastMatchEarnedCash;
			
			// Flag files are numbered from flagId + 1, so flagId 0 loads teams/flags/1. The cast
			// and the width read expect a texture to exist at that path.
			Texture2D flagTexture = (Texture2D)Resources.Load("teams/flags/"+(RensaVexGameGlobals.getInstance().selectedMyFootballTeam.flagId+1), typeof(Texture2D));
			// The sprite covers the whole texture and has a centered pivot.
			Sprite flagSprite = Sprite.Create(flagTexture, new Rect(0,0,flagTexture.width,flagTexture.height), new Vector2(0.5f, 0.5f));
			flagMyTeamChampMatch.sprite = flagSprite;
			
			
			// The same load is repeated for the opponent, reusing the two locals.
			flagTexture = (Texture2D)Resources.Load("teams/flags/"+(RensaVexGameGlobals.getInstance().selectedOppFootballTeam.flagId+1), typeof(Texture2D));
			flagSprite = Sprite.Create(flagTexture, new Rect(0,0,flagTexture.width,flagTexture.height), new Vector2(0.5f, 0.5f));
			flagOppTeamChampMatch.sprite = flagSprite;
		}
	}
}
