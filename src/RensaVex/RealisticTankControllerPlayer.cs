/*
 * Fits the RTC tank components to the same IPlayer contract as the EVP player. initialize caches
 * the sibling ball magnet, target chaser and input controller, plus a gun controller from the
 * children. It then records the start pose, seeds stuck and shooting state, points the chaser at
 * the team ball and hands that ball to the magnet. Movement comes from setting a target that
 * RealisticTankControllerTargetChaser steers toward while the tank is not selected, and shooting
 * raises the gun controller's isToShoot flag. The explicit IPlayer members forward to the
 * inherited Player methods.
 */
using UnityEngine;
using EVP;


namespace RensaVex
{
	public class RealisticTankControllerPlayer : Player, IPlayer
	{

		private EVP.VehicleController vechicle;
		private RealisticTankControllerBallMagnet 	vehicleBallMagnet;
		private RealisticTankControllerTargetChaser targetChaser;
		/// <summary>
		/// This component is searched for in child objects, unlike the others, which sit on this
		/// object.
		/// </summary>
		private RTCTankGunController gunController;
		private RealisticTankControllerInputController inputController;

		public IPlayerBallMagnet getBallMagnet ()
		{
			return vehicleBallMagnet;
		}

		public void setTargetPosition (Vector3 targetPosition)
		{
			// The chaser drives toward this position each physics step, but only while this tank
			// is not the selected player.
			targetChaser.targetPosition = targetPosition;
		}

		public Vector3 getTargetPosition ()
		{
			return targetChaser.targetPosition;
		}

		public Transform getTargetChaserTargetTransform ()
		{
			return targetChaser.targetTransform;
		}

		public Vector3 getCurrentSpeed ()
		{
			return Vector3.forward;
		}

		public Vector3 getShootForwardDirection ()
		{
			return transform.forward;
		}

		/// <summary>
		/// Must run before any method that uses the cached components; the EVP vehicle lookup is
		/// skipped if already set, but the rest are looked up again on every call.
		/// </summary>
		public void initialize (Team myteam, PlayerCapabilityData playerCapabilityData)
		{
			myTeam = myteam;

			if (vechicle == null) {
				vechicle = GetComponent<EVP.VehicleController> ();
			}

			vehicleBallMagnet = GetComponent<RealisticTankControllerBallMagnet> ();
			targetChaser = GetComponent<RealisticTankControllerTargetChaser> ();
			inputController = GetComponent<RealisticTankControllerInputController> ();
			gunController = GetComponentInChildren<RTCTankGunController> ();

			startPosition = transform.position;
			startRotation = transform.rotation;

			// Stuck tracking starts cleared, with its start time placed 20 seconds before now and
			// the last not-stuck time set to now.
			isStuck = false;
			isStuckStartTime = Time.time - 20;
			latestNotStuckTime = Time.time;

			isToShoot = false;

			randomShootAngleDecreaser = 0;
			randomShootAngleDecreasedime = Time.time;

			// The shot distance percentage starts at 10, and its change time is set five seconds
			// ahead.
			shootDistancePercentage = 10;
			shootDistancePercentageChangeTime = Time.time + 5;

			// The chaser starts heading for the ball, and the magnet reads this ball from its
			// first FixedUpdate onward.
			targetChaser.targetPosition = myteam.ball.transform.position;

			vehicleBallMagnet.setBall (myteam.ball);

			// The coefficients come from team power, the per-player data and the selected field.
			playerCapabilityCoefficients = PlayerCapabilityCoefficients.initializePlayerCapabilityCoefficientsWithTeamPower (myTeam.teamPower, playerCapabilityData, RensaVexGameGlobals.getInstance ().selectedField);
		}

		public void shootBall (Vector3 shootDirection,float distance, float damp,float heightDamp)
		{

			// A shot is requested by raising the gun controller's isToShoot flag.
			gunController.isToShoot = true;
		}

		public void passBall (Vector3 shootDirection, float damp, float heightDamp)
		{
		}

		public void resetPlayer ()
		{
			// Only the pose is restored; unlike the EVP player, rigidbody velocities are left as
			// they are.
			transform.position = startPosition;
			transform.rotation = startRotation;
		}

		public void resetPlayerWithPosition (Vector3 position)
		{
			transform.position = position;
			transform.rotation = startRotation;
		}

		public IPlayerInputController getPlayerInputController ()
		{
			return inputController;
		}

		public void kicked (Vector3 kickedPosition,float kickPower)
		{

		}

		public void jump ()
		{

		}

		public void nitro ()
		{

		}

		public int getNitroRechargeIndex ()
		{
			return 0;
		}

		public int getJumpRechargeIndex ()
		{
			return 0;
		}

		public bool isBallInMagnetRange ()
		{
			return false;
		}


		// interface implementation

		Transform IPlayer.getTransform ()
		{
			// Each explicit IPlayer member below forwards unchanged to the same-named method
			// inherited from Player.
			return getTransform ();
		}

		void IPlayer.setFormationPosition (Vector3 formationPosition)
		{
			setFormationPosition (formationPosition);
		}

		Vector3 IPlayer.getFormationPosition ()
		{
			return getFormationPosition ();
		}

		void IPlayer.setPotentialBallAssistedToMe (bool isAssisted)
		{
			setPotentialBallAssistedToMe (isAssisted);
		}

		bool IPlayer.getPotentialBallAssistedToMe ()
		{
			return getPotentialBallAssistedToMe ();
		}

		bool IPlayer.isSelectedPlayer ()
		{
			return isSelectedPlayer ();
		}

		void IPlayer.setSelectedPlayer (bool isSelectedPlayer)
		{
			setSelectedPlayer (isSelectedPlayer);
		}

		void IPlayer.showSelectedPlayerIndicator (bool isToShow)
		{
			showSelectedPlayerIndicator (isToShow);
		}

		void IPlayer.setIsToWatchPlayerHasTheBall (bool isToWatch)
		{
			setIsToWatchPlayerHasTheBall (isToWatch);
		}

		void IPlayer.setTeamSelectedPlayer (IPlayer player)
		{
			setTeamSelectedPlayer (player);
		}

		float IPlayer.getBallChaseDirectionSetTime ()
		{
			return getBallChaseDirectionSetTime ();
		}

		int IPlayer.getChaseDirection ()
		{
			return getChaseDirection ();
		}

		void IPlayer.setBallChaseDirectionSetTime (float time)
		{
			setBallChaseDirectionSetTime (time);
		}

		void IPlayer.setChaseDirection (float direction)
		{
			setChaseDirection (direction);
		}

		void IPlayer.setBallAssistedToMe (bool isAssisted)
		{
			setBallAssistedToMe (isAssisted);
		}

		bool IPlayer.getBallAssistedToMe ()
		{
			return getBallAssistedToMe ();
		}

		void IPlayer.setBallAssistedTime (float assistTime)
		{
			setBallAssistedTime (assistTime);
		}

		float IPlayer.getBallAssistedTime ()
		{
			return getBallAssistedTime ();
		}

		void IPlayer.setPlayerRole (EPlayerRole playerRole)
		{
			setPlayerRole (playerRole);
		}

		EPlayerRole IPlayer.getPlayerRole ()
		{
			return getPlayerRole ();
		}

		int IPlayer.getPlayerIndex ()
		{
			return getPlayerIndex ();
		}

		void IPlayer.setPlayerIndex (int playerIndex)
		{
			setPlayerIndex (playerIndex);
		}

		void IPlayer.startToPlay ()
		{
			startToPlay ();
		}

		void IPlayer.stopToPlay ()
		{
			stopToPlay ();
		}

		Team IPlayer.getTeam ()
		{
			return getTeam ();
		}

		float IPlayer.getInstantDecisionTime ()
		{
			return getInstantDecisionTime ();
		}

		InstantDesicion IPlayer.getInstantDecision ()
		{
			return getInstantDecision ();
		}

		void IPlayer.setInstantDecisionTime (float desicionTime)
		{
			setInstantDecisionTime (desicionTime);
		}

		void IPlayer.setInstantDecision (InstantDesicion desicion)
		{
			setInstantDecision (desicion);
		}

		IPlayer IPlayer.getIPlayerToAssist ()
		{
			return getIPlayerToAssist ();
		}

		void IPlayer.setIPlayerToAssist (IPlayer playerToAssist)
		{
			setIPlayerToAssist (playerToAssist);
		}

		PlayerCapabilityCoefficients IPlayer.getCapabilites ()
		{
			return getCapabilites ();
		}

		void IPlayer.setCapabilites (PlayerCapabilityCoefficients playerCapabilityCoefficients)
		{
			setCapabilites (playerCapabilityCoefficients);
		}

		float IPlayer.getRandomValueForOneSecond ()
		{
			return getRandomValueForOneSecond ();
		}

		float IPlayer.getLastIsToShootCheckedTime ()
		{
			return getLastIsToShootCheckedTime ();
		}

		void IPlayer.setLastIsToShootCheckedTime (float checkedTime)
		{
			setLastIsToShootCheckedTime (checkedTime);
		}

		bool IPlayer.getIsToPlay ()
		{
			return getIsToPlay ();
		}
	
	}

}
