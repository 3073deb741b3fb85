using UnityEngine;
using System.Collections;

namespace RensaVex
{
	/// <summary>
	/// Moves game.status through INITIALIZING, STARTING, RUNNING, GOAL_SCORED, REPLAYING,
	/// ROUND_FINISHED and PAUSED.
	/// </summary>
	public class GameController : MonoBehaviour {
		// This class controls the game, starting, pausing, resuming, exiting.
		
		public Game game;
		/// <summary>
		/// Stays false until the additive canvas scene has loaded. Until then, FixedUpdate only
		/// polls for that.
		/// </summary>
		private bool initialized;
		private bool canvasScreenLoadStarted;
		
		public GameUIController gameUIController;
		public InputManager inputManager;
		public TeamAI myTeamAI;
		public TeamAI oppTeamAI;
		public Ball ball;
		
		public string canvasScreenName;
		public string startScreenName;
		
		/// <summary>
		/// Restored by resumeGame.
		/// </summary>
		private EGameStatus previousGameStatusBeforePause;
		
		private ObjectReplayer[] replayObjects;
		public bool isMyTeamScoredGoal;
		
		private ShootPassPowerProgressBar shootPassPowerProgressBar;
		
		private GameObject[] crowdObjects;
		
		private JalderenUtils.JalderenAdMobMonoBehaviour jalderenAdMobMonoBehaviour;
		
		// Use this for initialization
		void Start () {
			game = new Game(EGameStatus.INITIALIZING, 
			                RensaVexGameGlobals.getInstance().selectedGameType, 
			                RensaVexGameGlobals.getInstance().selectedField.halfTime);
			
			// Published again in startGame at every round start.
			RensaVexGameGlobals.getInstance().gameRound = game.round;
			
			// Needs an AdMob behaviour in the scene. Without one this is null and the next line
			// throws.
			jalderenAdMobMonoBehaviour = FindObjectOfType(typeof(JalderenUtils.JalderenAdMobMonoBehaviour)) as JalderenUtils.JalderenAdMobMonoBehaviour;
			jalderenAdMobMonoBehaviour.showAds();
			jalderenAdMobMonoBehaviour.requestInterstital();
		}
		
		public void loadCanvasScreen() {
			canvasScreenLoadStarted = true;
			// Additive, so this scene stays loaded. initialize waits for the load to finish.
			Application.LoadLevelAdditive(canvasScreenName);
		}
		
		private void controlCanvasScreenLoaded() {
			// Both checks are needed: isLoadingLevel is also false before any load starts.
			if (canvasScreenLoadStarted == true && 
			    Application.isLoadingLevel == false) {
				initialize();
			}
		}
		
		private void initialize() {			
			switchPerformanceDecreasers();
			
			// These objects live in the canvas scene, so they are looked up only after it has
			// loaded.
			gameUIController = GameObject.Find("gameUIController").transform.GetComponent<GameUIController>();
			gameUIController.hideAll();
			myTeamAI.getTeam().gameUIController = gameUIController;
			oppTeamAI.getTeam().gameUIController = gameUIController;
			
			inputManager = GameObject.Find("inputManager").transform.GetComponent<InputManager>();
			
			shootPassPowerProgressBar = GameObject.Find("ShootPassPowerProgressBar").transform.GetComponent<ShootPassPowerProgressBar>();
			
			initializeReplayerObjects();
			// Camera distance grows with field size; size 5 gives 15.
			gameUIController.changeBackCameraDistance(10 + RensaVexGameGlobals.getInstance().selectedField.size);
			
			initialized = true;
		}
		
		public void initializeReplayerObjects() {							
			if (RensaVexGameGlobals.getInstance().isReplayEnabled == false) {
				return;
			}
			
			// Found once and cached, so replayers created later are never initialized.
			if (replayObjects == null) {
				replayObjects = FindObjectsOfType(typeof(ObjectReplayer)) as ObjectReplayer[];
			}
			
			foreach (ObjectReplayer r in replayObjects) {
				r.initReplayObjects(this);
			}
		}
		
		/// <summary>
		/// The cache matters because FindGameObjectsWithTag skips inactive objects. A search made
		/// after hiding the crowd would find nothing to show again.
		/// </summary>
		public void switchPerformanceDecreasers() {			
			if (RensaVexGameGlobals.getInstance().isAnimatedCrowdEnabled == false) {
				if (crowdObjects == null) {
					crowdObjects = GameObject.FindGameObjectsWithTag("crowd");
				}
				
				foreach (GameObject co in crowdObjects) {
					co.SetActive(false);
				}
			} else {
				if (crowdObjects == null) {
					crowdObjects = GameObject.FindGameObjectsWithTag("crowd");
				}
				
				foreach (GameObject co in crowdObjects) {
					co.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Runs in fixed steps, so Time.deltaTime here is the fixed step. At timeScale 0 this stops
		/// entirely.
		/// </summary>
		void FixedUpdate() {			
			if (initialized == false) {
				//control loading is completed for level specific objects.
				controlCanvasScreenLoaded();
				return;
			} 
			
			// Round flow exists only for these two types. Other types get input forwarding only.
			if (game.type == EGameType.CHAMPIONSHIP || game.type == EGameType.QUICKMATCH) {
				//for practice mode step following game status actions.
				switch (game.status) {
				case EGameStatus.INITIALIZING: 
					// startGame sets STARTING before its first wait, so this starts only once.
					StartCoroutine(startGame());
					break;
				}
				
				//controlling finishing the game or any round.
				singlePlayerRoundIntervalControl();
			}	
			
			if (initialized == true) {
				setUserInputsOfMyTeamSelectedPlayer();
				
				//set jump and nitro rechargers' sprite indices due to the recharge states of jump and nitro.
				//it also press kick button if ball is mine.
				updateJumpAndNitroRechagerSpritesAndPressKickButtons();	
				
				//set shoot and pass power selector positions and so on.
				setShootAndPassPowerIndicators();		
			}
		}
		
		private void updateJumpAndNitroRechagerSpritesAndPressKickButtons() {
			// There may be no selected player.
			if (myTeamAI.getTeam().getSelectedPlayer() != null) {
				inputManager.setJumpButtonLoader(myTeamAI.getTeam().getSelectedPlayer().getJumpRechargeIndex());
				inputManager.setNitroButtonLoader(myTeamAI.getTeam().getSelectedPlayer().getNitroRechargeIndex());
				
				//if selected player balls, all kick buttons are pressed by player automatically.
				inputManager.setPressShootButtons(myTeamAI.getTeam().getSelectedPlayer().getBallMagnet().isBallMine());
			}
		}
		
		private void setUserInputsOfMyTeamSelectedPlayer() {
			myTeamAI.setUserInputsOfSelectedPlayer(inputManager.getActiveIInputController().getUserInputs());
		}
		
		private void setUserInputsOfOppTeamSelectedPlayer() {
			oppTeamAI.setUserInputsOfSelectedPlayer(inputManager.getActiveIInputController().getUserInputs());
		}
		
		private void setShootAndPassPowerIndicators() {			
			// Shoot takes precedence when shoot and pass are both pressed.
			if (inputManager.getActiveIInputController().getUserInputs().isToShootPressed) {
				if (shootPassPowerProgressBar.gameObject.activeSelf == false) {
					shootPassPowerProgressBar.gameObject.SetActive(true);
				}
				
				float maxShootPower = myTeamAI.getTeam().getSelectedPlayer().getCapabilites().shootPower;
				shootPassPowerProgressBar.updatePositionsAndScales(inputManager.getActiveIInputController().getUserInputs().getShootPower(), maxShootPower);
			} else if (inputManager.getActiveIInputController().getUserInputs().isToPassPressed) {
				if (shootPassPowerProgressBar.gameObject.activeSelf == false) {
					shootPassPowerProgressBar.gameObject.SetActive(true);
				}
				
				// Pass power is also measured against shootPower.
				float maxShootPower = myTeamAI.getTeam().getSelectedPlayer().getCapabilites().shootPower;
				shootPassPowerProgressBar.updatePositionsAndScales(inputManager.getActiveIInputController().getUserInputs().getPassPower(), maxShootPower);
			} else {
				if (shootPassPowerProgressBar.gameObject.activeSelf == true) {
					shootPassPowerProgressBar.gameObject.SetActive(false);
				}
			}
		}
		
		private IEnumerator startGame() {
			game.status = EGameStatus.STARTING;
						
			// Kickoff positions depend on who scored last, which is why the two teams get opposite
			// flags.
			myTeamAI.getTeam().resetPlayersToStartPositionWithPreviousGoalStatus(isMyTeamScoredGoal);
			oppTeamAI.getTeam().resetPlayersToStartPositionWithPreviousGoalStatus(!isMyTeamScoredGoal);
			ball.resetBall();
			
			RensaVexGameGlobals.getInstance().gameRound = game.round;
			
			//change canvas components for starting game.
			gameUIController.showGameRoundStartingAlert(game.round);
			
			// A scaled wait, so pausing stretches it.
			yield return new WaitForSeconds(2.0f);
			
			//this wait making game round starting alert is on the screen for a while.
			gameUIController.hideGameRoundStartingAlert();
			
			game.status = EGameStatus.RUNNING;
			// Each round's clock restarts from zero.
			game.totalTimePassed = 0;
			myTeamAI.getTeam().startPlayersToPlay();
			oppTeamAI.getTeam().startPlayersToPlay();
			
			// Clears presses made during the alert.
			inputManager.resetInputControllers();
		}
		
		public void goalScored(bool isMyTeamGoalCollider) {
			// The collider belongs to the team that conceded.
			if (game.status == EGameStatus.RUNNING) isMyTeamScoredGoal = !isMyTeamGoalCollider;
			
			// The ball is notified on every hit, even when the goal is not counted.
			ball.ballIsGoaled();
			
			// Goals count only while RUNNING. IGoalScored sets GOAL_SCORED before its first wait,
			// so a repeated trigger in the same step is ignored.
			if (game.status != EGameStatus.GOAL_SCORED) {
				if (game.status == EGameStatus.RUNNING) {
					if (isMyTeamGoalCollider == true) {
						//if collider is my team's one then opponent team scores goal
						oppTeamAI.getTeam().score++;
					} else {
						myTeamAI.getTeam().score++;
						
						
					}
					
					//update score texts
					gameUIController.setScoreTexts(myTeamAI.getTeam().score, oppTeamAI.getTeam().score);
				
					//show goal images and halt the game until replay or restart the game.
					//control to replay or not.
					StartCoroutine(IGoalScored());
				}
			}
		}
		
		private IEnumerator IGoalScored() {
			game.status = EGameStatus.GOAL_SCORED;
			
			// Players keep moving for 0.4 s before they stop.
			yield return new WaitForSeconds(0.4f);
			
			myTeamAI.getTeam().stopPlayersToPlay();
			oppTeamAI.getTeam().stopPlayersToPlay();
			
			//show goal scored texts on the screen
			gameUIController.showGoalScoredAlert();
			
			//this wait making goal scored alert is on the screen for a while.
			yield return new WaitForSeconds(2.0f);
			
			gameUIController.hideGoalScoredAlert();
			
			//after goal scored, call a action
			if (RensaVexGameGlobals.getInstance().isReplayEnabled == true) {
				// The replay runs until controlToSkipReplay calls stopReplay.
				startReplay();
				gameUIController.changeToReplayCamera();
			} else {
				StartCoroutine(IRestartAfterGoal());
			}
			
		}
		
		/*
		* If replay is enabled, when user stop/skip the replay this methos created.
		*/
		public void stopReplay() {
			// Ensures the restart runs only once per replay.
			if (game.status != EGameStatus.REPLAYING) {
				return;
			}
			StartCoroutine(IRestartAfterGoal());
		}
		
		/*
		* If replay is disabled, this methos created for restart or continue for replay mode.
		*/
		private IEnumerator IRestartAfterGoal() {
			// Set before the kickoff wait, so the round clock runs during the alert and the
			// opponents' delay.
			game.status = EGameStatus.RUNNING;
			myTeamAI.getTeam().resetPlayersToStartPositionWithPreviousGoalStatus(isMyTeamScoredGoal);
			oppTeamAI.getTeam().resetPlayersToStartPositionWithPreviousGoalStatus(!isMyTeamScoredGoal);
			ball.resetBall();
			
			gameUIController.changeToPreviousCamera();
			gameUIController.setPanelVisibilities();
			gameUIController.hideReplayPanel();
			gameUIController.showGameStartingAlert();
			
			yield return new WaitForSeconds(1.0f);
			
			gameUIController.hideGameStartingAlert();
			
			//after restarting set players are able to move.
			myTeamAI.getTeam().startPlayersToPlay();
			inputManager.resetInputControllers();
			
			
			// Opponents are released 0.5 s after my team.
			yield return new WaitForSeconds(0.5f);
			oppTeamAI.getTeam().startPlayersToPlay();
		}
		
		private void startReplay() {
			game.status = EGameStatus.REPLAYING;
			
			gameUIController.hideAllForReplay();
			gameUIController.showReplayPanel();
			gameUIController.cameraManager.setPositionOfReplayCamera(isMyTeamScoredGoal, 0);
			
			foreach (ObjectReplayer oR in replayObjects) {
				oR.startReplay();
			}
		}	
		
		public void startReplayAgain() {
			game.status = EGameStatus.REPLAYING;
			
			foreach (ObjectReplayer oR in replayObjects) {
				oR.startReplay();
			}
		}
		
		public void controlToSkipReplay() {
			if (game.status == EGameStatus.REPLAYING) {
				// Replayers are reset before the restart.
				foreach (ObjectReplayer oR in replayObjects) {
					oR.stopReplayAndResetReplayer();
				}
				
				stopReplay();
			}
		}
		
		private IEnumerator finishRound() {
			// Leaving RUNNING stops the clock check, so this coroutine starts only once per round.
			game.status = EGameStatus.ROUND_FINISHED;
			gameUIController.showGameRoundEndAlert(game.round);	
			
			
			yield return new WaitForSeconds(3.0f);			
			
			//dispay interstital at the end of game.
			if (jalderenAdMobMonoBehaviour.isInterstitalReady() == true) {
				jalderenAdMobMonoBehaviour.displayInterstital();
			}
			
			gameUIController.hideGameRoundEndAlert();
			
			game.round++;
			
			// Continues while round <= maxRound. For example, with maxRound 2, the round becomes 3
			// after round 2 ends, and the match finishes.
			if (game.round < game.maxRound + 1) {
				StartCoroutine(startGame());
			} else {
				finishMatch();
			}
		}
		
		private void finishMatch() {
			gameUIController.showMatchFinishAlert();
			
			myTeamAI.getTeam().stopPlayersToPlay();
			oppTeamAI.getTeam().stopPlayersToPlay();	
			
			// Championship results go to the championship manager.
			if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.CHAMPIONSHIP) {
				RensaVexChampionShipManager.getInstance().matchFinished(myTeamAI.getTeam().score, oppTeamAI.getTeam().score);
				RensaVexChampionShipManager.getInstance().calcutateScoresAndEarnedCash(myTeamAI.getTeam().crashScore, myTeamAI.getTeam().score, oppTeamAI.getTeam().score, myTeamAI.getTeam().teamPower, oppTeamAI.getTeam().teamPower);
			} else if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.QUICKMATCH) {
				RensaVexQuickMatchManager.getInstance().calcutateScoresAndEarnedCash(myTeamAI.getTeam().crashScore, myTeamAI.getTeam().score, oppTeamAI.getTeam().score, myTeamAI.getTeam().teamPower, oppTeamAI.getTeam().teamPower);
			}
			
			StartCoroutine(goToResultScene());
		}
		
		private IEnumerator goToResultScene() {
			//Wait a while and go to result scene
			yield return new WaitForSeconds(2.0f);
			
			jalderenAdMobMonoBehaviour.hideAds();
			
			if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.CHAMPIONSHIP) {
				Application.LoadLevel("championShipMatchFinishedScene");
			} else if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.QUICKMATCH) {
				Application.LoadLevel("quickMatchFinishedScene");	
			} else if (RensaVexGameGlobals.getInstance().selectedGameType == EGameType.MULTIPLAYER) {
				Application.LoadLevel("multiplayerMatchFinishedScene");	
			}
		}
		
		private void singlePlayerRoundIntervalControl() {
			if (game.status == EGameStatus.RUNNING) {
				//game.round interval control for single player only
				if (game.totalTimePassed > game.roundInterval) {
					StartCoroutine(finishRound());
				}
				
				game.totalTimePassed += Time.deltaTime;
				setTimerText();
			}
		}
		
		public void goToStartScene() {
			jalderenAdMobMonoBehaviour.hideAds();
			
			Application.LoadLevel(startScreenName);
		}
		
		public void goToMatchFinishedScene() {
			jalderenAdMobMonoBehaviour.hideAds();
			if (game.type == EGameType.CHAMPIONSHIP) {
				Application.LoadLevel("championShipMatchFinishedScene");
			} else if (game.type == EGameType.QUICKMATCH) {
				Application.LoadLevel("quickMatchFinishedScene");	
			} else if (game.type == EGameType.MULTIPLAYER) {
				Application.LoadLevel("multiplayerMatchFinishedScene");	
			}
		}
		
		/*
		* This method set timer text at the top of the screen.
		*/
		private void setTimerText() {
			gameUIController.setTimerText(game.totalTimePassed);
		}
		
		/*
		* This method is called to pause the game while game is playing.
		*/
		public void pauseGame() {
			//if it is not paused
			if (game.status != EGameStatus.PAUSED) {
				// The guard keeps a second pause from overwriting the stored status with PAUSED.
				jalderenAdMobMonoBehaviour.hideAds();
				// Freezes FixedUpdate and every scaled wait, which stops the clock and the pending
				// coroutines.
				Time.timeScale = 0.0f;
				previousGameStatusBeforePause = game.status;
				game.status = EGameStatus.PAUSED;
			}
			
		}
		
		/*
		* Exits from game scene if player presses on exit game button on pause panel.
		*/
		public void exitGame() {
			jalderenAdMobMonoBehaviour.hideAds();
			// timeScale persists across scene loads, so it must be restored before leaving.
			Time.timeScale = 1.0f;
			Application.LoadLevel("startScene");
		}
		
		/* 
		* Resume game, last game status is set like previous one.
		*/
		public void resumeGame() {
			jalderenAdMobMonoBehaviour.showAds();
			Time.timeScale = 1.0f;
			game.status = previousGameStatusBeforePause;
		}
		
		public void setReplayCameraTarget(Transform replayCameraTarget) {
			// Ignored while no UI controller is assigned.
			if (gameUIController != null) {
				gameUIController.setReplayCameraTarget(replayCameraTarget);
			}
		}

	}
}
