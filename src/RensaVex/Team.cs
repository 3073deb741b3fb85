/*
 * Sets up and runs one side of the match. initialize reads the team's power, goal geometry and
 * field player count, spawns one player per slot from footballTeam.playerTypes, textures them, and
 * makes player 0 of the user's team the selected camera target. Only one player is meant to be
 * selected at a time: setSelectedPlayer clears all players before marking one, and records the
 * time so that selection changes can be rate-limited. After a goal, players are reset to generated
 * positions, with the conceding side's player nearest the centre moved in front of the ball.
 */
using UnityEngine;

namespace RensaVex
{
	public class Team : MonoBehaviour {


		public FootballTeam footballTeam;

		public CameraManager cameraManager;
		public GameUIController gameUIController;

		public Team opponentTeam;
		public Transform[] playerPrefabs;
		public int playerCount;
		public int formation;

		/// <summary>
		/// Overwritten by footballTeam.power in initialize.
		/// </summary>
		public int teamPower=10;

		public int score;
		public int crashScore;
		TeamCapabilityCoefficients teamCapabilityCoefficients;


		public IPlayer[] players;
		public Transform[] playerTransforms;
		public Ball ball;
		public Transform myKale;
		public Transform opponentKale;
		public Transform myKaleLeft;
		public Transform myKaleRight;
		public Transform ortaNokta;
		public Transform myLeftKornerPoint;
		public Transform myRightKornerPoint;
		public Transform oppLeftKornerPoint;
		public Transform oppRightKornerPoint;
		public bool teamHasTheBall;
		public bool teamHasPlayerInMagnetRange;
		public int playerHasTheBallIndex=-1;

		public float lastBallInMyTeamTime;
		public ETeamGameStatus gameStatus;
		public float gameStatusSetTime;
		public float secondsToOffenceAfterLosingBall;

		public bool initialized;

		public float farestSecondsToAttackToBallAfterLosingTheBall=20f;
		public float kaleLength;
		public float fieldLength=-1;
		public float offenceCoef=0.5f;
		public float aggresivity=0.1f;

		public float lastControlCoefficientsChangeTime;

		public float offenceCoefficientMultiplier=1;
		public float offenceCoefficientMultiplierTime;

		public bool isToAttackToTheBallWhileDefencing;
		public bool isPlayingForTest;
		public bool isMyTeam;

		public bool isToAttack;
		public bool isToDefence;

		public bool isGoalKeeperFixed;

		public bool isGoalKeeperExists;

		public int ballAttackerPlayersCount;
		private float lastPlayerChangeTime;


		public Texture2D flagTexture;
		public Texture2D[] coloredBodyTextures;

		void Start () {
			initialized = false;
		}

		/// <summary>
		/// Needs footballTeam, the goal and centre transforms, cameraManager and the selected field
		/// in place before it is called. Each player's type picks both its prefab and its
		/// capability data.
		/// </summary>
		public void initialize(){

			teamPower = footballTeam.power;
				
			kaleLength = Vector3.Distance(myKaleLeft.position,myKaleRight.position);

			gameStatus = ETeamGameStatus.OFFENCE;

			gameStatusSetTime = Time.time;
			lastBallInMyTeamTime=Time.time;

			fieldLength = Vector3.Distance(opponentKale.transform.position,myKale.transform.position);


			lastControlCoefficientsChangeTime = Time.time;

			teamCapabilityCoefficients = TeamCapabilityCoefficients.initializeTeamCapabilityCoefficientsWithTeamPower(teamPower);

			playerCount = RensaVexGameGlobals.getInstance().selectedField.playerCount;
			playerTransforms = new Transform[playerCount];
			players = new IPlayer[playerCount];
			Vector3[] playerReferencePositions = AIPositionGenerator.calculateTeamPlayerPositions(this);
			for (int i = 0; i < playerCount; i++) {

				playerTransforms[i] = Instantiate(playerPrefabs[(int)footballTeam.playerTypes[i]], playerReferencePositions[i], Quaternion.identity);
				// Appends the side flag and index, so player 3 of the user's team gets the suffix
				// "True-3".
				playerTransforms[i].name = playerTransforms[i].name + isMyTeam+"-"+i;

				// Only the x of the centre point is used, so each player turns along the x axis
				// toward the centre line without tilting.
				playerTransforms [i].LookAt (new Vector3 (ortaNokta.position.x, playerTransforms [i].position.y, playerTransforms [i].position.z));


				if (isMyTeam) {
					playerTransforms [i].GetComponent<IPlayerTextureSetter> ().coverPlayerFlagAndColoredTexture (flagTexture, RensaVexGameGlobals.getInstance ().selectedMyFootballTeam.selectedPlayerColor);
				} else {
					playerTransforms [i].GetComponent<IPlayerTextureSetter> ().coverPlayerFlagAndColoredTexture (flagTexture, RensaVexGameGlobals.getInstance ().selectedOppFootballTeam.selectedPlayerColor);
				}


				players[i] = playerTransforms[i].GetComponent<IPlayer>();
				players[i].initialize (this, PlayerCapabilityDataManager.getInstance ().playerCapabilityDataList [(int)footballTeam.playerTypes [i]]);
				players [i].setSelectedPlayer (false);
				players [i].setPlayerIndex (i);
				if (isMyTeam) {
					// The user's first player starts selected and becomes the camera target.
					if (i == 0) {
						players [i].setSelectedPlayer (true);
						if (cameraManager.getActiveICameraController ().getCameraControllerType () == ECameraControllerType.SIDE_VIEW) {
							players [i].showSelectedPlayerIndicator (true);
						}
						cameraManager.setTargetOfCameraControllers (players [i].getTransform ());
					}
				}

			}

			offenceCoefficientMultiplier = 1;
			offenceCoefficientMultiplierTime = Time.time;

			initialized = true;
		}

		public TeamCapabilityCoefficients getCapabilites(){
			return teamCapabilityCoefficients;
		}


		public void resetPlayersToStartPositionWithPreviousGoalStatus(bool isTeamScoreGoal){

			// The coefficient is set before this team is handed to the position generator: 0.25
			// after scoring a goal, 0.55 after conceding one.
			if (isTeamScoreGoal) {
				offenceCoef = 0.25f;
			} else {
				offenceCoef = 0.55f;
			}

			Vector3[] playerReferencePositions = AIPositionGenerator.calculateTeamPlayerPositions(this);
			int nearestPlayerIndex = -1;
			float min = 1000;
			for (int i = 0; i < players.Length; i++) {
				players[i].resetPlayerWithPosition(playerReferencePositions[i]);
				float dist = Vector3.Distance (playerReferencePositions[i], ortaNokta.position);
				// Ties go to the later index because the test is <=.
				if (dist <= min) {
					min =dist;
					nearestPlayerIndex =i;
				}
			}

			if (!isTeamScoreGoal) {
				// player doesn't score a goal so the neartest players should be infornt of the ball
				Vector3 pos = ortaNokta.position + (myKale.position - ortaNokta.position).normalized*5;

				players[nearestPlayerIndex].resetPlayerWithPosition(pos);
			}


			if (isMyTeam) {
				setSelectedPlayer (nearestPlayerIndex);
			}


		}

		public void startPlayersToPlay(){

			for (int i = 0; i < players.Length; i++) {
				players [i].startToPlay ();
			}
		}


		public void stopPlayersToPlay(){
			for (int i = 0; i < players.Length; i++) {
				players [i].stopToPlay ();
			}
		}



		public void automaticPlayerChanger(){
			// Ignores calls made within 0.2 seconds of the last selection change.
			if (Time.time - lastPlayerChangeTime < 0.2) {
				return;
			}
			if (teamHasTheBall){
				if ( getSelectedPlayer ().getPlayerIndex () != playerHasTheBallIndex) {
					setSelectedPlayer (playerHasTheBallIndex);
					return;
				}

			}
		}

		public void changeSelectedCar(bool isAuto){

			// Manual changes are throttled to 0.2 seconds and automatic changes to 2 seconds.
			float coef=0.2f;
			if (isAuto) {
				coef = 2f;
			}
			if (Time.time - lastPlayerChangeTime < coef) {
				return;
			}
			// The ball holder takes priority. Otherwise the player nearest the ball is chosen.
			if (teamHasTheBall){
				if ( getSelectedPlayer ().getPlayerIndex () != playerHasTheBallIndex) {
					setSelectedPlayer (playerHasTheBallIndex);
					return;
				}

			}

			findNearestPlayerAndSetSelected (isAuto);
		}

		void findNearestPlayerAndSetSelected(bool isAuto){

			// In manual mode, the currently selected player is excluded so that a change always
			// moves to someone else. The second slot stays -1.
			int[] ignoreIndexes = new int[] {-1,-1};
			if (!isAuto) {
				for (int i = 0; i < players.Length; i++) {
					if (players [i].isSelectedPlayer ()) {
						ignoreIndexes [0] = i;
						break;
					}
				}
			}
			int nearestPlayerIndex = FindTheNearestPlayerToThePoint.find (players , ball.transform.position,ignoreIndexes,true);
			// A result of -1 from the finder leaves the selection unchanged.
			if (nearestPlayerIndex == -1) {
				return; }
			setSelectedPlayer (nearestPlayerIndex);
		}



		public void setSelectedPlayer(int newSelectedPlayerIndex){
			for (int i = 0; i < players.Length; i++) {
				players [i].setSelectedPlayer (false);
			}

			players [newSelectedPlayerIndex].setSelectedPlayer(true);

			// Only the side view shows the indicator. Indicators already showing on other players
			// are not hidden here.
			if (cameraManager.getActiveICameraController ().getCameraControllerType () == ECameraControllerType.SIDE_VIEW) {
				players [newSelectedPlayerIndex].showSelectedPlayerIndicator(true);
			}


			cameraManager.setTargetOfCameraControllers (players[newSelectedPlayerIndex].getTransform ());

			// Feeds the throttles in automaticPlayerChanger and changeSelectedCar.
			lastPlayerChangeTime = Time.time;
		}

		/// <summary>
		/// Returns the first selected player, or null when none is marked.
		/// </summary>
		public IPlayer getSelectedPlayer(){
			for (int i = 0; i < players.Length; i++) {
				if (players [i].isSelectedPlayer ()) {
					return players [i];
				}
			}
			return null;
		}

		public void increaseCrashScore(int crashScore){
			
			// The running total is shown in the HUD, and the increment alone is shown as floating
			// text.
			this.crashScore += crashScore;

			gameUIController.createCrashScore (""+crashScore);

			gameUIController.setCrashScoreTexts (this.crashScore);
		}

	}

}
