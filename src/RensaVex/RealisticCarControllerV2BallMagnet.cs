/*
 * Each physics step decides whether this car holds the ball. It moves a carry point,
 * `onumdekiNokta`, and pushes, snaps or attaches the ball toward that point. When the player's
 * capabilities allow magnetism, one of two magnet paths runs: attach to the rigidbody, or force
 * pulls with ownership hysteresis. Otherwise a plain distance test sets ownership. Every
 * evaluation also writes the carry point into the target chaser's target transform. Shared timers
 * shape ownership: for one second after a shot, and while a kick stun lasts, the car cannot hold
 * the ball.
 */
using UnityEngine;
using System;
using RensaVex;

namespace RensaVex{
public class RealisticCarControllerV2BallMagnet : MonoBehaviour, IPlayerBallMagnet{

	public Ball ball;
	public bool ballMine;
	public bool adjustedTheBallInfront;
	public float adjustedTheBallInfrontTime;
	RCCCarControllerV2 vehicleController;
	public bool isMyTeam;
	public float isBallMineStartTime;
	public float isBallLooseTime;
	public bool isIamKicked;
	public float isIamKickedTime;
	public float kickedPower;
	/// <summary>
	/// Set by `shootBall`. For one second afterward, the FixedUpdate paths force `ballMine` to
	/// false.
	/// </summary>
	float shootTime;
	IPlayer player;
	RCCCarControllerV2 carController;
	RealisticCarControllerV2InputController inputController;
	RealisticCarControllerV2TargetChaser targetChaser;
	/// <summary>
	/// The point in front of the car where the ball is carried. `controlOnumdekiNokta` recomputes
	/// it, and `controlJump` can override it.
	/// </summary>
	Vector3 onumdekiNokta;
	public float ballMagnetDistance;
	public float ballMagnetForce;
	bool jumpedWithBallMine;
	float jumpTime;
	public bool isBallInMagnetRange;
	
	void Start () {
		if(carController == null){
			carController = GetComponent<RCCCarControllerV2>();
		}
		if(inputController == null){
			inputController = GetComponent<RealisticCarControllerV2InputController>();
		}
		if(targetChaser == null){
			targetChaser = GetComponent<RealisticCarControllerV2TargetChaser>();
		}
		player = GetComponent<IPlayer>();
		ballMine = false;
		isIamKicked = false;
		isIamKickedTime = Time.time;
	}

	/// <summary>
	/// With magnetism on, ball control pauses while the ball is in a goal. The path without
	/// magnetism does not check that. The kick stun timer advances every step either way.
	/// </summary>
	void FixedUpdate(){
		if(player.getCapabilites().isBallMagnetAvailable){
			if(!ball.ballIsGoal){
				controlBallMagnetism();
			}
		}else{
			controlBallWithoutMagnetism();
		}
		controlKickedTime();
	}

	public bool isBallMine(){
		return ballMine;
	}

	public float getBallMineStartTime(){
		return isBallMineStartTime;
	}

	public void setBallMineStartTime(float time){
		isBallMineStartTime = time;
	}

	/// <summary>
	/// Stamps the start time when ownership is set and the loose time when it is cleared.
	/// </summary>
	public void setIsBallMine(bool ballMine){
		this.ballMine = ballMine;
		if(ballMine){
			isBallMineStartTime = Time.time;
		}else{
			isBallLooseTime = Time.time;
		}
	}

	/// <summary>
	/// Measured from the last start stamp, so the result means something only while `ballMine` is
	/// true.
	/// </summary>
	public float getHowLongBallMine(){
		return Time.time - isBallMineStartTime;
	}

	public void setBall(Ball ball){
		this.ball = ball;
	}

	private void controlBallWithoutMagnetism(){
		if(ball == null){
			return;
		}
		if(Time.time - shootTime < 1){
			ballMine = false;
			return;
		}

		if(isIamKicked){
			ballMine = false;
			return;
		}
		controlIfBallIsMineNOTMagnetable();
	}

	private void controlBallMagnetism(){
		if(ball == null){
			return;
		}
		if(Time.time - shootTime < 1){
			ballMine = false;
			return;
		}

		if(isIamKicked){
			ballMine = false;
			return;
		}
		controlOnumdekiNokta();
		// A player with the attach capability acts only if it already owns the ball or its team
		// does not have it.
		if(player.getCapabilites().ballIsFixableToOnumdekiNokta){
			if(ballMine || !player.getTeam().teamHasTheBall){
				controlIfBallIsMineFixable();
			}
		}else{
			// The other magnet path runs when the team lacks the ball or this player is the team's
			// holder. `controlJump` runs after `controlOnumdekiNokta`, so its forward point
			// changes where the ball is pulled but not the chaser target that was already written.
			if(!player.getTeam().teamHasTheBall || player.getTeam().playerHasTheBallIndex == player.getPlayerIndex()){
				controlJump();
				controlIfBallIsMineMagnetable();
			}
		}
	}

	private void controlOnumdekiNokta(){

		// Without this capability, or for a selected player on non-joystick input, the point sits
		// straight ahead at `onumdekiNoktaDistance`.
		if(player.getCapabilites().canTurnTheBallAround){
			Vector3 targetDirection = targetChaser.targetPosition - transform.position;
			targetDirection.y = 0;
			targetDirection.Normalize();

			Vector3 currentDirection = (onumdekiNokta - transform.position).normalized;
			currentDirection.y = 0;

			if(ballMine){
		
				float howMuchPower = 1f;
				// When the car owns the ball, the point turns toward the target direction at a
				// radius of 4.3. Within 25 degrees the rate is 10 per second, otherwise 4. For
				// example, with deltaTime 0.02 and a 10 degree gap, t is 0.2, so the point covers
				// a fifth of the turn this step.
				if(Vector3.Angle(currentDirection, targetDirection) < 25){
					howMuchPower = 10f;
				}else{
					howMuchPower = 4;
				}
				onumdekiNokta = transform.position + Vector3.Slerp(currentDirection, targetDirection, Time.deltaTime*howMuchPower)*4.3f;
			}else{
				onumdekiNokta = transform.position + targetDirection*player.getCapabilites().onumdekiNoktaDistance;
			}

			if(player.isSelectedPlayer() && inputController.userInputs != null && inputController.userInputs.inputControllerType != EInputControllerType.JOYSTICK){
				onumdekiNokta = transform.position + transform.forward*player.getCapabilites().onumdekiNoktaDistance;
			}
		}else{
			onumdekiNokta = transform.position + transform.forward*player.getCapabilites().onumdekiNoktaDistance;
		}

		// Keeps the point at least one ball radius above the floor so the ball is not driven into
		// the ground.
		if(onumdekiNokta.y < ball.floor.position.y+ball.ballRadius){
			onumdekiNokta.y = ball.floor.position.y+ball.ballRadius;
		}

		targetChaser.targetTransform.position = onumdekiNokta;
	}

	/// <summary>
	/// This acts only when the ball is within 7 units of the car. With the ball loose, the car
	/// tries to attach it once it is within 0.5 of the carry point, or pulls it with `ballForce`
	/// inside the magnet distance. On attaching, top speed drops for the carrier. Once the ball
	/// falls 2 or more units behind the point, or is beyond 7 units, full speed returns: the full
	/// `maxPlayerSpeed` for own-team cars, or the aggressivity-scaled speed for opponents.
	/// </summary>
	public void controlIfBallIsMineFixable(){
		
		if(Vector3.Distance(ball.transform.position, transform.position) < 7){
			float howFarToBall = Vector3.Distance(ball.transform.position, onumdekiNokta);
			if(!ballMine){
				if(howFarToBall < 0.5){
					if(ball.connectBallToRigidBody(player)){
						if(!player.getTeam().isMyTeam){
							// An opponent carrier gets 0.6 + 0.1 × aggresivity of max speed, so
							// aggresivity 1 gives 0.7. An own-team carrier always gets 0.7.
							carController.maxspeed = player.getCapabilites().maxPlayerSpeed * (0.6f + 0.1f * player.getTeam().aggresivity);
						}else{
							carController.maxspeed = player.getCapabilites().maxPlayerSpeed * 0.7f;
						}
					}
				}else if(howFarToBall < player.getCapabilites().ballMagnetDistance){
					Vector3 applyingDirectionToBall = (onumdekiNokta - ball.transform.position).normalized;
					ball.applyForceToBall(applyingDirectionToBall, player, player.getCapabilites().ballForce);
				}
			}else{
				if(howFarToBall >= 2f){
					if(!player.getTeam().isMyTeam){
						carController.maxspeed = player.getCapabilites().maxPlayerSpeed * (0.8f + 0.2f * player.getTeam().aggresivity);
					}else{
						carController.maxspeed = player.getCapabilites().maxPlayerSpeed;
					}
				}
			}
		}else{
			if(!player.getTeam().isMyTeam){
				carController.maxspeed = player.getCapabilites().maxPlayerSpeed * (0.8f + 0.2f * player.getTeam().aggresivity);
			}else{
				carController.maxspeed = player.getCapabilites().maxPlayerSpeed;
			}
		}
	}

	/// <summary>
	/// Ownership uses hysteresis. It is gained below half the magnet distance and lost beyond the
	/// full distance, and between the two it stays as it is. With `ballMagnetDistance` 2, the ball
	/// is gained under 1 and lost over 2.
	/// </summary>
	public void controlIfBallIsMineNOTMagnetable(){
		if(ball == null){
			return;
		}
		if(Time.time - shootTime < 0.5){
			ballMine = false;
			return;
		}
		controlOnumdekiNokta();
		float distanceOfBall = Vector3.Distance(ball.transform.position, onumdekiNokta);


		if(distanceOfBall < player.getCapabilites().ballMagnetDistance/2){
			if(!ballMine){
				isBallMineStartTime = Time.time;
			}
			ballMine = true;
		}else if(distanceOfBall > player.getCapabilites().ballMagnetDistance){
			if(ballMine){
				ballMine = false;
				isBallLooseTime = Time.time;
			}
		}
	}

	public void controlIfBallIsMineMagnetable(){
		
		if(ball == null){
			return;
		}
		if(Time.time - shootTime < 0.5){
			ballMine = false;
			return;
		}

		// This catches an assisted pass. When the ball is in its assisted state, this player is
		// flagged as the receiver and the ball is within the team's catch distance, the ball is
		// snapped to the carry point with the car's velocity, and both flags are cleared.
		if(Vector3.Distance(ball.transform.position, transform.position) < player.getTeam().getCapabilites().ballAssistCatchDistance
			&& player.getBallAssistedToMe() && ball.isBallInAssitedState){
			Vector3 newPosition = new Vector3(onumdekiNokta.x,  onumdekiNokta.y, onumdekiNokta.z);
			if(ball.controlBallPointIsInsideField(newPosition)){
				ball.getRigidBody().position = newPosition;
				ball.getRigidBody().velocity = carController.getRigidBody().velocity;
				ball.isBallInAssitedState = false;
				player.setBallAssistedToMe(false);
			}
		}

		float distanceOfBall = Vector3.Distance(ball.transform.position, onumdekiNokta);

		if(distanceOfBall < player.getCapabilites().ballMagnetDistance*2.5f){
			isBallInMagnetRange = true;
		}else{
			isBallInMagnetRange = false;
		}

		// yeterince yakındaysan ona yönelik basıyon (main mesafesi)
		if(distanceOfBall < player.getCapabilites().ballMagnetDistance){
			// Vertical pull is cut to 10 percent. The force grows with distance, for example
			// `ballForce` 100 at distance 1.5 gives 150, so the pull eases as the ball reaches the
			// point.
			Vector3 applyingDirectionToBall = (onumdekiNokta - ball.transform.position).normalized;
			applyingDirectionToBall.y *= 0.1f;
			float howFarToBall = Vector3.Distance(ball.transform.position, onumdekiNokta);
			ball.applyForceToBall(applyingDirectionToBall, player, (player.getCapabilites().ballForce) * howFarToBall);
		}else if(!adjustedTheBallInfront && distanceOfBall < player.getCapabilites().ballMagnetDistance*2 && !player.getTeam().opponentTeam.teamHasTheBall && !player.getTeam().opponentTeam.teamHasPlayerInMagnetRange){
			if(Time.time - adjustedTheBallInfrontTime > 1.5f){
				Vector3 newPosition = new Vector3(onumdekiNokta.x,  onumdekiNokta.y, onumdekiNokta.z);
				if(ball.controlBallPointIsInsideField(newPosition)){
					ball.getRigidBody().position = newPosition;
					ball.getRigidBody().velocity = carController.getRigidBody().velocity;
					adjustedTheBallInfront = true;
					adjustedTheBallInfrontTime = Time.time;
				}
			}
		}else if(distanceOfBall < player.getCapabilites().ballMagnetDistance*3 && !player.getTeam().opponentTeam.teamHasTheBall){
			Vector3 applyingDirectionToBall = (onumdekiNokta - ball.transform.position).normalized;
			applyingDirectionToBall.y *= 0.1f;
			ball.applyForceToBall(applyingDirectionToBall, player, player.getCapabilites().ballForce/2.5f);
		}

		// This uses the same hysteresis as the path without magnetism. On gaining the ball, its
		// velocity is matched to the car's so it does not lag behind.
		if(distanceOfBall < player.getCapabilites().ballMagnetDistance/2){
			if(!ballMine){
				isBallMineStartTime = Time.time;
				ball.getRigidBody().velocity = carController.getRigidBody().velocity;
			}
			ballMine = true;
		}else if(distanceOfBall > player.getCapabilites().ballMagnetDistance){
			if(ballMine){
				ballMine = false;
				isBallLooseTime = Time.time;
				adjustedTheBallInfront = false;
			}
		}
	}

	/// <summary>
	/// Does nothing unless the car owns the ball. The force is direction × damp × 40000 plus up ×
	/// heightDamp × 8000, so damp 0.5 and heightDamp 0.3 give 20000 along the direction and 2400
	/// upward. `ballMine` itself is cleared by the shot cooldown on the next FixedUpdate.
	/// </summary>
	public void shootBall(Vector3 shootDirection, float damp, float heightDamp){
		if(ballMine){
			ball.releaseBallFromRigidBodyWithoutReleaseTime();
			shootTime = Time.time;
			ball.getRigidBody().AddForce(shootDirection*damp*40000 + Vector3.up*heightDamp*8000);
			ball.ballShooted(heightDamp);
		}
	}

	/// <summary>
	/// Releases the ball whether or not this car held it, and starts the stun that keeps ownership
	/// false.
	/// </summary>
	public void kicked(Vector3 kickedPosition, float kickPower){
		
		ball.releaseBallFromRigidBody();
		isIamKicked = true;
		isIamKickedTime = Time.time;
		kickedPower = kickPower;
	}

	private void controlKickedTime(){
		if(isIamKicked){
			// The stun lasts 1 + 5 × power × (1 − endurance) seconds. Power 0.8 with endurance 0.5
			// gives 3 seconds, and endurance 1 gives a 1 second stun at any power.
			if(Time.time - isIamKickedTime > 1+5*kickedPower*(1-player.getCapabilites().endurance)){
				isIamKicked = false;
			}
		}
	}

	/// <summary>
	/// Matches the ball's velocity to the car's jump and opens a 2 second window in which
	/// `controlJump` holds the carry point straight ahead.
	/// </summary>
	public void jump(Vector3 carVelocity){
		if(ballMine){
			ball.getRigidBody().velocity = carVelocity;
			jumpedWithBallMine = true;
			jumpTime = Time.time;	
		}
	}

	public void controlJump(){
		if(jumpedWithBallMine){
			if(Time.time - jumpTime < 2 ){
				onumdekiNokta = transform.position + transform.forward*player.getCapabilites().onumdekiNoktaDistance;
			}else{
				jumpedWithBallMine = false;
			}
		}
	}


}
}
