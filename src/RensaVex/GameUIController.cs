/*
 * Drives the in-match HUD. It switches overlay panels for round start and end, goals, pause,
 * replay, settings and control selection, and it shows the timer, scores, crash score, team flags
 * and names. Button actions are forwarded to the GameController, CameraManager, InputManager and
 * audio manager. Start finds those managers in the scene and then sets up input, team names and
 * setting icons in that order, so every other method assumes Start has run.
 * adjustInputAndCameraSettings runs after each input-controller change to keep the camera in step
 * with the controller. Each setting toggle works the same way: a switch method flips a stored
 * preference, and the matching set method shows that option's "disabled" icon when the option is
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

using JalderenUtils;

namespace RensaVex
{
	public class GameUIController : MonoBehaviour {


		public GameObject panelRoundStart;
		public GameObject panelRoundEnd;

		public GameObject panelPause;
		public GameObject panelGoal;
		public GameObject panelMatchFinished;
		public GameObject panelControlSelection;
		public GameObject panelReplay;
		public GameObject panelStart;
		public GameObject panelSettings;

		public GameObject panelShootPassPower;


		/// <summary>
		/// One panel per input controller; the array index matches inputManager.controllerIndex,
		/// and only the panel at that index is ever left active.
		/// </summary>
		public GameObject[] panelInputs;


		public Text textTimer;
		public Text textMyTeamScore;
		public Text textOppTeamScore;

		public Image flagMyTeam;
		/// <summary>
		/// Receives the opponent team's flag sprite in setTeamFlagsAndNames.
		/// </summary>
		public Image oppMyTeam;

		public Text textMyTeamName;
		public Text textOppTeamName;

		public Text textMyCrashScore;

		public Text textGameTypeAndDay;
		public Text textCupName;

		GameController gameController;
		public CameraManager cameraManager;
		InputManager inputManager;

		public Transform crashScoreTextTransform;
		public Transform mainPanel;

		public GameObject imageReplayDisabled;
		public GameObject imageAnimatedCrowdDisabled;
		public GameObject imageRearViewDisabled;
		public GameObject imageAutoChangeCarDisabled;
		public GameObject imageSoundDisabled;
		public GameObject imageMusicDisabled;
		public Slider backCameraDistanceSlider;

		public Text textGameRoundStartingAlert;
		public Text textGameRoundEndingAlert;

		public Button buttonPause;
		JalderenAudioMusicManager jalderenAudioMusicManager;


		void Start () {
			// FindObjectOfType returns the first active object of each type, and the cameraManager
			// assigned in the inspector is overwritten here.
			gameController = (GameController) FindObjectOfType (typeof(GameController));
			cameraManager = (CameraManager) FindObjectOfType (typeof(CameraManager));
			inputManager = (InputManager) FindObjectOfType (typeof(InputManager));
			jalderenAudioMusicManager = (JalderenAudioMusicManager) FindObjectOfType (typeof(JalderenAudioMusicManager));

			// initInputAndCameraSettings calls into inputManager, cameraManager and
			// gameController, so it must follow the lookups above.
			initInputAndCameraSettings ();
			setTeamFlagsAndNames ();
			setGameRelatedTextFields ();


			initPanelSettings ();
		}

		public void setTeamFlagsAndNames(){
			
			// Flags are loaded by a one-based resource name, so flagId 0 loads "teams/flags/1".
			// The sprite covers the whole texture with a centred pivot.
			Texture2D flagTextureMyTeam =	(Texture2D) Resources.Load("teams/flags/"+ (gameController.myTeamAI.getTeam().footballTeam.flagId+1),typeof(Texture2D));
			Sprite sprMyTeam = Sprite.Create(flagTextureMyTeam,new Rect(0,0,flagTextureMyTeam.width,flagTextureMyTeam.height), new Vector2(0.5f,0.5f));
			flagMyTeam.sprite = sprMyTeam;

			textMyTeamName.text = gameController.myTeamAI.getTeam().footballTeam.longName;

			Texture2D flagTextureOppTeam =	(Texture2D) Resources.Load("teams/flags/"+ (gameController.oppTeamAI.getTeam().footballTeam.flagId+1),typeof(Texture2D));
			Sprite sprOppTeam = Sprite.Create(flagTextureOppTeam,new Rect(0,0,flagTextureOppTeam.width,flagTextureOppTeam.height), new Vector2(0.5f,0.5f));
			oppMyTeam.sprite = sprOppTeam;

			textOppTeamName.text = gameController.oppTeamAI.getTeam().footballTeam.longName;

		}


		void setGameRelatedTextFields(){
			
			if (RensaVexGameGlobals.getInstance ().selectedGameType == EGameType.CHAMPIONSHIP) {

				// The day name and number are appended with no separator between them, after
				// "CHAMP.-".
				string fixtureNoAndGameDay = "CHAMP.";
				fixtureNoAndGameDay = fixtureNoAndGameDay+"-"+RensaVexChampionShipManager.getInstance ().getGameDayNameForGUI()+RensaVexChampionShipManager.getInstance ().getGameDayNameNumberForGUI();

				textGameTypeAndDay.text = fixtureNoAndGameDay;
			} else if (RensaVexGameGlobals.getInstance ().selectedGameType == EGameType.QUICKMATCH) {
				textGameTypeAndDay.text = "QUICK MATCH";
			} else if (RensaVexGameGlobals.getInstance ().selectedGameType == EGameType.MULTIPLAYER) {
				textGameTypeAndDay.text = "MULTIPLAYER";
			}

			// Any other game type leaves textGameTypeAndDay unchanged, but the field name is
			// always written.
			textCupName.text =  RensaVexGameGlobals.getInstance ().selectedField.name;
		}


		/// <summary>
		/// Restores the normal play layout: every overlay is hidden, and the shoot/pass power panel
		/// and the active controller's input panel are kept visible.
		/// </summary>
		public void hideAll(){
			panelRoundStart.SetActive (false);
			panelRoundEnd.SetActive (false);
			panelPause.SetActive (false);
			panelGoal.SetActive (false);
			panelMatchFinished.SetActive (false);
			panelControlSelection.SetActive (false);
			panelReplay.SetActive (false);
			panelStart.SetActive (false);
			panelSettings.SetActive (false);
			panelShootPassPower.SetActive (true);
			for (int i = 0; i < panelInputs.Length; i++) {
				if (i == inputManager.controllerIndex) {
					panelInputs [i].SetActive (true);
				} else {
					panelInputs [i].SetActive (false);
				}
			}

		}




		/// <summary>
		/// Replay layout: only the replay panel stays visible, and the pause button and all input
		/// panels are hidden. hideReplayPanel and skipReplay bring the pause button back.
		/// </summary>
		public void hideAllForReplay(){
			buttonPause.gameObject.SetActive (false);
			panelReplay.SetActive (true);
			panelRoundStart.SetActive (false);
			panelRoundEnd.SetActive (false);
			panelPause.SetActive (false);
			panelGoal.SetActive (false);
			panelMatchFinished.SetActive (false);
			panelControlSelection.SetActive (false);
			panelStart.SetActive (false);
			panelSettings.SetActive (false);
			panelShootPassPower.SetActive (false);
			for (int i = 0; i < panelInputs.Length; i++) {
				panelInputs [i].SetActive (false);

			}

		}

		/// <summary>
		/// Rounds 1, 2 and 3 map to first half, second half and golden goal. Any other value keeps
		/// the previous text but still shows the panel.
		/// </summary>
		public void showGameRoundStartingAlert(int gameRound){
			if (gameRound == 1) {
				textGameRoundStartingAlert.text = "1st HALF";
			} else if (gameRound == 2) {
				textGameRoundStartingAlert.text = "2nd HALF";
			} else if (gameRound == 3) {
				textGameRoundStartingAlert.text = "GOLDEN GOAL";
			}
			panelRoundStart.SetActive (true);
		}

		public void hideGameRoundStartingAlert(){
			panelRoundStart.SetActive (false);
		}


		public void showGameStartingAlert(){
			panelStart.SetActive (true);
		}

		public void hideGameStartingAlert(){
			panelStart.SetActive (false);
		}

		public void showGameRoundEndAlert(int gameRound){

			if (gameRound == 1) {
				textGameRoundEndingAlert.text = "END OF \n1st HALF";
			} else if (gameRound == 2) {
				textGameRoundEndingAlert.text = "END OF \n2nd HALF";
			} else if (gameRound == 3) {
				textGameRoundEndingAlert.text = "END OF \nGOLDEN GOAL";
			}
			panelRoundEnd.SetActive (true);
		}

		public void hideGameRoundEndAlert(){
			panelRoundEnd.SetActive (false);
		}


		public void showGoalScoredAlert(){

			panelGoal.SetActive (true);
		}

		public void hideGoalScoredAlert(){
			panelGoal.SetActive (false);
		}

		public void showReplayPanel(){
			panelReplay.SetActive (true);
		}

		public void hideReplayPanel(){
			panelReplay.SetActive (false);
			buttonPause.gameObject.SetActive (true);
		}

		public void showMatchFinishAlert(){
			panelMatchFinished.SetActive (true);
		}

		public void hideMatchFinishAlert(){
			panelMatchFinished.SetActive (false);
		}

		/// <summary>
		/// Opening control selection closes the pause panel. changeInputController(int) closes this
		/// panel again and resumes play.
		/// </summary>
		public void showControlSelection(){

			panelControlSelection.SetActive (true);
			panelPause.SetActive (false);

		}
		public void hideControlSelection(){

			panelControlSelection.SetActive (false);

		}

		public void showSettingsPanel(){

			panelPause.SetActive (false);
			panelSettings.SetActive (true);
		}


		public void goToStartScene(){
			gameController.goToStartScene ();
		}


		/// <summary>
		/// Rounds up to whole seconds, then splits into minutes and zero-padded seconds. For
		/// example, 65.2 becomes 66, shown as "1:06", and 9.5 becomes 10, shown as "0:10". Minutes
		/// are never padded.
		/// </summary>
		public void setTimerText(float roundTime){
			float realSeconds = Mathf.Ceil (roundTime);
			
			float mins = Mathf.Floor (realSeconds / 60);
			float secs = realSeconds % 60;
			if (secs < 10) {
				textTimer.text = "" + mins + ":0" + secs;
			} else {
				textTimer.text = "" + mins + ":" + secs;
			}

		}

		public void setScoreTexts(int myTeamScore,int oppTeamScore){
			textMyTeamScore.text = ""+myTeamScore;
			textOppTeamScore.text = ""+oppTeamScore;

		}

		public void setCrashScoreTexts(int crashScore){
			textMyCrashScore.text = ""+crashScore;
		}


		public void changeCamera(){
		}

		void initInputAndCameraSettings(){
			// Fields smaller than 1.5 start with controller 0; larger fields start with controller
			// 1.
			if (RensaVexGameGlobals.getInstance ().selectedField.size<1.5f) {
				inputManager.changeInputController (0);
			} else {
				inputManager.changeInputController (1);
			}
			adjustInputAndCameraSettings ();
		}

		/// <summary>
		/// Leaves the choice of the new controller to inputManager's parameterless overload, then
		/// resyncs the camera and input panels.
		/// </summary>
		public void changeInputController(){

			inputManager.changeInputController ();


			adjustInputAndCameraSettings ();
		}

		/// <summary>
		/// Used from the control selection panel: it applies the chosen controller, resyncs the
		/// camera, closes the panel and resumes the match.
		/// </summary>
		public void changeInputController(int index){
			inputManager.changeInputController (index);


			adjustInputAndCameraSettings ();
			hideControlSelection ();
			resumeGame ();
		}


		void adjustInputAndCameraSettings(){
			// Only the two ACCELERATOR controller types enable the forward-angle rotater. After
			// that, JOYSTICK and KEYBOARD switch to camera 1 and every other type switches to
			// camera 0.
			if (inputManager.getActiveIInputController().getInputControllerType() == EInputControllerType.ACCELERATOR ||inputManager.getActiveIInputController().getInputControllerType() ==  EInputControllerType.ACCELERATOR_WITH_GASSLIDER) {
				cameraManager.cameraForwardAngleRotater.SetActive (true);
			} else {
				cameraManager.cameraForwardAngleRotater.SetActive (false);
			}

			if (inputManager.getActiveIInputController().getInputControllerType() == EInputControllerType.JOYSTICK || inputManager.getActiveIInputController().getInputControllerType() == EInputControllerType.KEYBOARD) {
				cameraManager.changeCamera (1);
			} else {
				cameraManager.changeCamera (0);
			}

			// In side view, only the selected-player indicator is shown. Every other camera hides
			// the indicator and retargets the camera controllers to the selected player, if one
			// exists.
			if (cameraManager.getActiveICameraController().getCameraControllerType() == ECameraControllerType.SIDE_VIEW) {
				IPlayer selectedPlayer = gameController.myTeamAI.getTeam ().getSelectedPlayer ();
				if (selectedPlayer != null) {
					selectedPlayer.showSelectedPlayerIndicator (true);
				}
			} else {
				IPlayer selectedPlayer = gameController.myTeamAI.getTeam ().getSelectedPlayer ();
				if (selectedPlayer!=null) {
					selectedPlayer.showSelectedPlayerIndicator (false);

					cameraManager.setTargetOfCameraControllers (selectedPlayer.getTransform ());
				}
			}


			for (int i = 0; i < panelInputs.Length; i++) {
				if (i == inputManager.controllerIndex) {
					panelInputs [i].SetActive (true);
				} else {
					panelInputs [i].SetActive (false);
				}
			}


		}


		/// <summary>
		/// Hides every panel, including the power and input panels, before telling the
		/// GameController to pause.
		/// </summary>
		public void pauseGame(){

			panelRoundStart.SetActive (false);
			panelRoundEnd.SetActive (false);
			panelPause.SetActive (true);
			panelGoal.SetActive (false);
			panelMatchFinished.SetActive (false);
			panelControlSelection.SetActive (false);
			panelReplay.SetActive (false);
			panelStart.SetActive (false);
			panelSettings.SetActive (false);
			panelShootPassPower.SetActive (false);
			foreach (GameObject go in panelInputs) {
				go.SetActive (false);
			}
			gameController.pauseGame ();
		}

		/// <summary>
		/// The game is resumed first. Then the power panel, the active controller's input panel and
		/// the pause button are restored.
		/// </summary>
		public void resumeGame(){
			gameController.resumeGame ();
			panelPause.SetActive (false);
			panelSettings.SetActive (false);
			panelShootPassPower.SetActive (true);
			setPanelVisibilities ();
			buttonPause.gameObject.SetActive (true);
		}

		public void setPanelVisibilities(){
			for (int i = 0; i < panelInputs.Length; i++) {
				if (i == inputManager.controllerIndex) {
					panelInputs [i].SetActive (true);
				} else {
					panelInputs [i].SetActive (false);
				}
			}
		}

		public void exitGame(){
			gameController.exitGame ();
		}


		/// <summary>
		/// The selected-player indicator is hidden during replay. changeToPreviousCamera shows it
		/// again only when the restored camera is the side view.
		/// </summary>
		public void changeToReplayCamera(){
			cameraManager.changeToReplayCamera ();
			IPlayer selectedPlayer = gameController.myTeamAI.getTeam ().getSelectedPlayer ();
			if (selectedPlayer != null) {
				selectedPlayer.showSelectedPlayerIndicator (false);
			}
		}



		public void changeToPreviousCamera(){
			cameraManager.changeToPreviousCamera ();
			if (cameraManager.getActiveICameraController().getCameraControllerType() == ECameraControllerType.SIDE_VIEW) {
				IPlayer selectedPlayer = gameController.myTeamAI.getTeam ().getSelectedPlayer ();
				if (selectedPlayer != null) {
					selectedPlayer.showSelectedPlayerIndicator (true);
				}
			}
		}



		public void setReplayCameraTarget(Transform replayCameraTarget){
			cameraManager.setReplayCameraTarget (replayCameraTarget);
		}

		/// <summary>
		/// The replay camera is placed according to which team scored and the chosen camera id, and
		/// then the replay is restarted.
		/// </summary>
		public void setReplayCameraPositionAndRestart(int replayCamId){

			cameraManager.setPositionOfReplayCamera(gameController.isMyTeamScoredGoal,replayCamId);

			gameController.startReplayAgain();

		}

		public void skipReplay(){
			
			buttonPause.gameObject.SetActive (true);
			gameController.controlToSkipReplay ();

		}


		public void createCrashScore(string crashText){

			// Each crash score spawns a new copy of the template text under mainPanel.
			Transform newText =  Instantiate (crashScoreTextTransform);
			newText.SetParent (mainPanel);
			// Random.value is in [0,1], so the text lands at x between 30 and 90 and y between 0
			// and 60.
			newText.GetComponent<RectTransform> ().localPosition = new Vector3(30 + 60*Random.value,60*Random.value,0);
			// SetParent keeps world scale by default, so local scale is reset to 1 after
			// parenting.
			newText.localScale = new Vector3 (1, 1, 1);
			newText.GetComponent<CrashScoreText> ().textCrashScore.text = crashText;

		}



		/// <summary>
		/// Syncs every settings icon with its stored preference when the scene starts.
		/// </summary>
		void initPanelSettings(){

			setReplaySettings ();
			setAnimatedCrowdSettings ();
			setRearViewSettings ();

			setAutoChangeCar ();

			setMusic ();
			setSound ();
		}



		public void switchReplaySettings(){
			RensaVexGameGlobals.getInstance ().switchIsReplayEnabled ();
			// Replayer objects are re-initialized after the toggle, because ObjectReplayer does
			// nothing and skips its setup while replays are disabled.
			gameController.initializeReplayerObjects ();
			setReplaySettings ();
		}



		public void setReplaySettings(){
			if (RensaVexGameGlobals.getInstance().isReplayEnabled) {
				imageReplayDisabled.SetActive (false);
			} else {
				imageReplayDisabled.SetActive (true);
			}
		}

		public void switchAnimatedCrowdSettings(){
			RensaVexGameGlobals.getInstance ().switchIsAnimatedCrowdEnabled ();
			gameController.switchPerformanceDecreasers ();
			setAnimatedCrowdSettings ();
		}



		public void setAnimatedCrowdSettings(){
			if (RensaVexGameGlobals.getInstance().isAnimatedCrowdEnabled) {
				imageAnimatedCrowdDisabled.SetActive (false);
			} else {
				imageAnimatedCrowdDisabled.SetActive (true);
			}
		}


		public void switchRearViewSettings(){
			RensaVexGameGlobals.getInstance ().switchIsRearViewEnabled ();
			setRearViewSettings ();
		}



		public void setRearViewSettings(){
			if (RensaVexGameGlobals.getInstance().isRearViewEnabled) {
				imageRearViewDisabled.SetActive (false);
			} else {
				imageRearViewDisabled.SetActive (true);
			}

			// The back camera visibility is updated on every call, including during
			// initialization, not only when the option is toggled.
			cameraManager.setBackCameraVisibilityWithCameraType ();

		}

		public void switchAutoChangeCar(){
			RensaVexGameGlobals.getInstance ().switchIsAutoChangeCarEnabled ();
			setAutoChangeCar ();
		}


		public void setAutoChangeCar(){
			if (RensaVexGameGlobals.getInstance().isAutoChangeCarEnabled) {
				imageAutoChangeCarDisabled.SetActive (false);
			} else {
				imageAutoChangeCarDisabled.SetActive (true);
			}
		}

		public void switchSound(){
			jalderenAudioMusicManager.switchSoundPref ();
			setSound ();
		}

		public void setSound(){
			if (jalderenAudioMusicManager.isSoundOn) {
				imageSoundDisabled.SetActive (false);
			} else {
				imageSoundDisabled.SetActive (true);
			}
		}

		public void switchMusic(){
			jalderenAudioMusicManager.switchMusicPref ();

			setMusic ();
		}

		public void setMusic(){
			if (jalderenAudioMusicManager.isMusicOn) {
				imageMusicDisabled.SetActive (false);
			} else {
				imageMusicDisabled.SetActive (true);
			}
		}


		/// <summary>
		/// Slider callback: passes the slider's current value to the camera manager.
		/// </summary>
		public void changeBackCameraDistanceWithSlider(){

			cameraManager.changeSmootFollowCameraDistance (backCameraDistanceSlider.value);

		}

		/// <summary>
		/// Sets both the slider and the camera from code, so the slider shows the applied distance.
		/// </summary>
		public void changeBackCameraDistance(float distance){

			backCameraDistanceSlider.value = distance;
			cameraManager.changeSmootFollowCameraDistance (distance);

		}


	}
}
