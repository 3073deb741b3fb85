/*
 * Adapts an EVP vehicle to the team's IPlayer contract so AI and user code can drive, reset, shoot
 * and kick with it. initialize must run first: it caches the sibling vehicle, ball magnet, target
 * chaser and input controller, records the start pose that the reset methods return to, seeds the
 * shooting timers, points the chaser at the team ball, gives that ball to the magnet and builds
 * the capability coefficients. Movement is indirect: callers set a target position that
 * EVP5TargetChaser steers toward each physics step, and shots and passes go through the magnet.
 * The explicit IPlayer members forward to the inherited Player methods.
 */
using UnityEngine;
using System.Collections;
using EVP;

namespace RensaVex
{

	public class EVP5Player : Player, IPlayer
	{

		/// <summary>
		/// Assigned in initialize; resetPlayer, resetPlayerWithPosition, getCurrentSpeed and kicked
		/// all read its cachedRigidbody, so none of them may run before initialize.
		/// </summary>
		private VehicleController vechicle;
		private EVP5BallMagnet 	vehicleBallMagnet;
		private EVP5InputController inputController;
		private EVP5TargetChaser targetChaser;

		public IPlayerBallMagnet getBallMagnet ()
		{
			return vehicleBallMagnet;
		}

		/// <summary>
		/// EVP5TargetChaser steers toward this position in its FixedUpdate; for the selected
		/// joystick player, that step replaces it with a target taken from the stick.
		/// </summary>
		public void setTargetPosition (Vector3 targetPosition)
		{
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

		/// <summary>
		/// Returns the world-space velocity vector of the vehicle's rigidbody, not a scalar speed.
		/// </summary>
		public Vector3 getCurrentSpeed ()
		{
			return vechicle.cachedRigidbody.velocity;
		}

		public Vector3 getShootForwardDirection ()
		{
			return transform.forward;
		}

		/// <summary>
		/// The vehicle lookup is skipped when it is already set, but the magnet, chaser and input
		/// controller are looked up again on every call.
		/// </summary>
		public void initialize (Team myteam, PlayerCapabilityData playerCapabilityData)
		{
			myTeam = myteam;

			if (vechicle == null) {
				vechicle = GetComponent<EVP.VehicleController> ();
			}

			vehicleBallMagnet = GetComponent<EVP5BallMagnet> ();
			targetChaser = GetComponent<EVP5TargetChaser> ();
			inputController = GetComponent<EVP5InputController> ();

			// This is the start pose used by resetPlayer; resetPlayerWithPosition reuses only the
			// rotation.
			startPosition = transform.position;
			startRotation = transform.rotation;

			isToShoot = false;

			randomShootAngleDecreaser = 0;
			randomShootAngleDecreasedime = Time.time;

			// The shot distance percentage starts at 10, and its change time is set five seconds
			// ahead.
			shootDistancePercentage = 10;
			shootDistancePercentageChangeTime = Time.time + 5;

			targetChaser.targetPosition = myteam.ball.transform.position;

			vehicleBallMagnet.setBall (myteam.ball);

			// Kick distance, kick power, kick reaction delay and the onumdekiNokta distance used
			// below all come from these coefficients, which depend on team power, the per-player
			// data and the selected field.
			playerCapabilityCoefficients = PlayerCapabilityCoefficients.initializePlayerCapabilityCoefficientsWithTeamPower (myTeam.teamPower, playerCapabilityData, RensaVexGameGlobals.getInstance ().selectedField);
		}

		public void shootBall (Vector3 shootDirection,float distance, float damp,float heightDamp)
		{
			vehicleBallMagnet.shootBall (shootDirection,damp,heightDamp);
		}

		public void passBall (Vector3 shootDirection, float damp, float heightDamp)
		{
			vehicleBallMagnet.shootBall (shootDirection,damp,heightDamp);
		}

		public void resetPlayer ()
		{
			// Velocities are cleared before the teleport so the rigidbody does not carry its old
			// motion into the restored pose.
			vechicle.cachedRigidbody.velocity = Vector3.zero;
			vechicle.cachedRigidbody.angularVelocity = Vector3.zero;
			transform.position = startPosition;
			transform.rotation = startRotation;
		}

		public void resetPlayerWithPosition (Vector3 position)
		{
			vechicle.cachedRigidbody.velocity = Vector3.zero;
			vechicle.cachedRigidbody.angularVelocity = Vector3.zero;
			transform.position = position;
			transform.rotation = startRotation;
		}

		public IPlayerInputController getPlayerInputController ()
		{
			return inputController;
		}

		public void kicked (Vector3 kickedPosition,float kickPower)
		{
			// While the magnet's isIamKicked flag is set, a kick has no effect.
			if (vehicleBallMagnet.isIamKicked) {
				return;
			}

			// Lowering the explosion origin by one unit gives the impulse an upward component. The
			// force is 150000 + 200000 * kickPower within radius 35, so kickPower 0.5 yields
			// 250000.
			kickedPosition.y--;
			vechicle.cachedRigidbody.AddExplosionForce (150000 + 200000 * kickPower, kickedPosition, 35.0f);

		}

		public void controlToKickOthers (bool withWaitTime)
		{
			// Reach is tested from a point onumdekiNoktaDistance ahead of the vehicle, not from
			// its centre; any opponent closer than kickDistance to that point is kicked.
			Vector3 onumdekiNokta = transform.position + transform.forward * playerCapabilityCoefficients.onumdekiNoktaDistance;

			for (int i = 0; i < myTeam.opponentTeam.players.Length; i++) {
				float distance = Vector3.Distance (onumdekiNokta, myTeam.opponentTeam.players[i].getTransform().position);

				if (distance < playerCapabilityCoefficients.kickDistance) {
					// With a wait, each opponent in range gets its own coroutine; without one, the
					// kick lands at once, sourced at this vehicle's position.
					if (withWaitTime) {
						StartCoroutine (IKickOpponentPlayer (myTeam.opponentTeam.players [i]));
					} else {
						myTeam.opponentTeam.players [i].kicked (transform.position, playerCapabilityCoefficients.kickPower);
					}
				}
			}
		}

		/// <summary>
		/// Waits kickReactionTimeDelta seconds, then recomputes the reach point from the current
		/// pose and kicks only if the opponent is still within kickDistance, so an opponent that
		/// moved away during the delay is spared.
		/// </summary>
		private IEnumerator IKickOpponentPlayer (IPlayer oppPlayer)
		{
			yield return new WaitForSeconds (playerCapabilityCoefficients.kickReactionTimeDelta);

			Vector3 onumdekiNokta = transform.position + transform.forward * playerCapabilityCoefficients.onumdekiNoktaDistance;
			float distance = Vector3.Distance (onumdekiNokta, oppPlayer.getTransform().position);

			if (distance < playerCapabilityCoefficients.kickDistance) {
				oppPlayer.kicked (transform.position, playerCapabilityCoefficients.kickPower);
			} 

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
