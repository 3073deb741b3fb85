/*
 * Drives the main menu. Start hides the mode buttons, starts social sign-in, and shows the buttons
 * again straight away, dimming the continue button when no championship can be resumed. Each mode
 * button stores the game type in the global singleton before loading the next scene. The
 * championship buttons also set whether the championship manager resumes saved data.
 */
using UnityEngine;
using JalderenUtils;
using System.Collections;
using UnityEngine.SceneManagement;

namespace RensaVex
{
	public class StartSceneScript : MonoBehaviour {
		public CanvasGroup continueChampShipButton;
		public GameObject newChampShipButton;
		public GameObject quickMacthButton;
		
		public GameObject panelSettings;
		public GameObject panelSettingsInfo;
		
		/// <summary>
		/// Set by OnApplicationPause and read by OpenFacebookPage, to tell whether opening the app
		/// URL sent this app to the background.
		/// </summary>
		private bool leftApp = false;
		// Use this for initialization
		void Start () {
			newChampShipButton.SetActive(false);
			continueChampShipButton.gameObject.SetActive(false);
			quickMacthButton.SetActive(false);
			
			panelSettings.SetActive(false);
			panelSettingsInfo.SetActive(false);
			
			Debug.Log("AUTHH1");
			// showButtons runs as soon as this call returns, without waiting for any sign-in
			// result.
			JalderenSocialUtil.getInstance().authenticate();
			showButtons();
			Debug.Log("AUTH2222");
		}

		public void showButtons()
        {
            newChampShipButton.SetActive(true);
            continueChampShipButton.gameObject.SetActive(true);
            quickMacthButton.SetActive(true);

            // The continue button stays visible in both cases; only its alpha marks availability.
            // continueChampionShipGame ignores taps when there is nothing to continue.
            if (RensaVexChampionShipManager.getInstance().gChampGameContinue)
            {
                continueChampShipButton.alpha = 1;
            }
            else
            {
                continueChampShipButton.alpha = 0.5f;
            }
        }
		
		// Update is called once per frame
		void Update () {
			
		}
		
		
		public void playChampionShipGame (){
			RensaVexGameGlobals.getInstance().selectedGameType = EGameType.CHAMPIONSHIP;
			// Cleared here and set in continueChampionShipGame, this flag tells the championship
			// manager whether to resume.
			RensaVexChampionShipManager.getInstance().isToContinueChampionShip = false;
			SceneManager.LoadScene("teamSelectScene");
		}
		
		public void continueChampionShipGame(){

            if(RensaVexChampionShipManager.getInstance().gChampGameContinue)
            {
                RensaVexGameGlobals.getInstance().selectedGameType = EGameType.CHAMPIONSHIP;
                RensaVexChampionShipManager.getInstance().isToContinueChampionShip = true;
                // Runs before gMyFieldId and getMyFootballTeam are read on the following lines.
                RensaVexChampionShipManager.getInstance().loadPreviousChampionshipData();

                //fieldi onu gore set et
                RensaVexGameGlobals.getInstance().selectedField = RensaVexFieldManager.getInstance().gFieldList[RensaVexChampionShipManager.getInstance().gMyFieldId];
                RensaVexGameGlobals.getInstance().selectedMyFootballTeam = RensaVexChampionShipManager.getInstance().getMyFootballTeam();

                SceneManager.LoadScene("briefingScene");

            }

			

		}
		
		public void playQuickMatchGame (){
			RensaVexGameGlobals.getInstance().selectedGameType = EGameType.QUICKMATCH;
			SceneManager.LoadScene("teamSelectScene");
			
		}
		
		public void playMultiplayerGame (){
			RensaVexGameGlobals.getInstance().selectedGameType = EGameType.MULTIPLAYER;
			SceneManager.LoadScene("teamSelectScene");
		}
		
		public void goToGarageScene (){
			
			// Lets the garage's back button return to this scene.
			RensaVexGameGlobals.getInstance().previousScene = "startScene";
			SceneManager.LoadScene("garageScene");
		}
		
		public void showLeaderboard(){
			JalderenSocialUtil.getInstance().showLeaderBoards();
		}
		
		public void switchSettingPanelVisibility(){
			panelSettings.SetActive(!panelSettings.activeSelf);
		}
		
		public void switchSettingInfoImageVisibility(){
			panelSettingsInfo.SetActive(!panelSettingsInfo.activeSelf);
		}
		
		public void openGooglePage () {
			Application.OpenURL("https://plus.google.com/+ExampleStudioGames/about");
		}
		
		public void openTwitterPage () {
			Application.OpenURL("http://www.twitter.com/examplestudiogames");
		}
		
		public void openFacebookPage   () {
			Application.OpenURL("http://www.facebook.com/examplestudio");
		}
		
		void OnApplicationPause(){
        	leftApp = true;
    	}

    	/// <summary>
    	/// Tries the native app URL and waits one second. If the app was paused in that time, it
    	/// treats the switch as done and resets leftApp; otherwise it opens the web page instead.
    	/// </summary>
    	IEnumerator OpenFacebookPage() {
    		Application.OpenURL("fb://profile/000000000000000/");
        		
        	yield return new WaitForSeconds(1);
        	if(leftApp) {
            	//we app switched, which means the app was found and opened
            	// so we need to reset our flag
            	leftApp = false;
        	} else {
            	//otherwise the url didnt work, so fallback to the web page
            	Application.OpenURL("https://www.facebook.com/examplestudio/");
        	}
    	}
	}
}
