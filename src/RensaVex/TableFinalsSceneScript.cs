/*
 * Fills the knockout table scene from RensaVexChampionShipManager: on Start, each round's row of
 * FinalsTableMatchItem widgets (round of 16, quarter finals, semi finals, third place, final) gets
 * the match at the same index in the manager's list for that round. The two navigation methods
 * switch scenes, one returning to the scene name kept in the game globals.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class TableFinalsSceneScript : MonoBehaviour 
	{
		
		public FinalsTableMatchItem [] gRound16MatchList;
		public FinalsTableMatchItem [] gQuarterFinalsMatchList;
		public FinalsTableMatchItem [] gSemiFinalsMatchList;
		public FinalsTableMatchItem [] g3rdFinalsMatchList;
		public FinalsTableMatchItem [] gFinalsMatchList;
		
		
		// Use this for initialization
		void Start () 
		{
			fillFinalMatches();
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
		
		public void goToPreviousScene() 
		{
			// Returns to whichever scene name was stored as previousScene before this one was
			// loaded.
			Application.LoadLevel(RensaVexGameGlobals.getInstance().previousScene);
		}
		
		public void goToGameScene()
		{
			Application.LoadLevel("gameScene");
		}
		
		private void fillFinalMatches() {
			// A round is filled only when the manager has its list and that list has exactly as
			// many matches as there are widgets; otherwise the round's widgets are left as they
			// are, and neither array can be indexed past its end.
			if(RensaVexChampionShipManager.getInstance().gRound16MatchList != null 
			   && gRound16MatchList.Length == RensaVexChampionShipManager.getInstance().gRound16MatchList.Length) 
			{
				for(int i=0;i<gRound16MatchList.Length;i++) 
				{
					gRound16MatchList[i].setTextFields(RensaVexChampionShipManager.getInstance().gRound16MatchList[i]);
				}
			}
			
			if(RensaVexChampionShipManager.getInstance().gQuarterFinalsMatchList != null 
			   && gQuarterFinalsMatchList.Length == RensaVexChampionShipManager.getInstance().gQuarterFinalsMatchList.Length) 
			{
				for(int i=0;i<gQuarterFinalsMatchList.Length;i++) 
				{
					gQuarterFinalsMatchList[i].setTextFields(RensaVexChampionShipManager.getInstance().gQuarterFinalsMatchList[i]);
				}
			}
			
			if(RensaVexChampionShipManager.getInstance().gSemiFinalsMatchList != null 
			   && gSemiFinalsMatchList.Length == RensaVexChampionShipManager.getInstance().gSemiFinalsMatchList.Length) 
			{
				for(int i=0;i<gSemiFinalsMatchList.Length;i++) 
				{
					gSemiFinalsMatchList[i].setTextFields(RensaVexChampionShipManager.getInstance().gSemiFinalsMatchList[i]);
				}
			}
			if(RensaVexChampionShipManager.getInstance().g3rdFinalsMatchList != null 
			   && g3rdFinalsMatchList.Length == RensaVexChampionShipManager.getInstance().g3rdFinalsMatchList.Length) 
			{
				for(int i=0;i<g3rdFinalsMatchList.Length;i++) 
				{
					g3rdFinalsMatchList[i].setTextFields(RensaVexChampionShipManager.getInstance().g3rdFinalsMatchList[i]);
				}
			}
			if(RensaVexChampionShipManager.getInstance().gFinalsMatchList != null 
			   && gFinalsMatchList.Length == RensaVexChampionShipManager.getInstance().gFinalsMatchList.Length) 
			{
				for(int i=0;i<gFinalsMatchList.Length;i++) 
				{
					gFinalsMatchList[i].setTextFields(RensaVexChampionShipManager.getInstance().gFinalsMatchList[i]);
				}
			}
		}
		
		
	}
}
