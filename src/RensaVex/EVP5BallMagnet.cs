/*
 * Each physics step decides whether the car controls the ball, measured against a point 4.3 units
 * ahead of the car. It pulls the ball toward that point within 2.5 units and claims it within 1.5.
 * Ball's connect and release methods also write ballMine through setIsBallMine, but
 * controlBallMagnetism recomputes it every step. A shot blocks the magnet for 0.5 seconds, and
 * ball, player and the vehicle controller must all be present before FixedUpdate runs.
 */
using UnityEngine;
using RensaVex;

namespace RensaVex{
	public class EVP5BallMagnet : MonoBehaviour, IPlayerBallMagnet{
		
		public Ball ball;

		public bool ballMine = false;
		private EVP.VehicleController vehicleController;
		
		public bool isMyTeam = false;
		
		public float isBallMineStartTime = 0;
		
		public bool isIamKicked = false;
		public float isIamKickedTime;
		public bool isIamKickedSuper = false;
		
		public bool isNitro;
		public float isNitroTime;
		
		IPlayer player;



		// Use this for initialization
		void Start () {
			vehicleController = this.GetComponent<EVP.VehicleController> ();
			player = this.GetComponent<IPlayer>();
			Debug.Log("player:"+player);

			ballMine = false;
			isIamKicked = false;
			isIamKickedTime = Time.time;
			isIamKickedSuper = false;
		}
		
		void FixedUpdate(){
			controlBallMagnetism ();
			
		}

		
		public void setBall(Ball ball){
			this.ball = ball;
		}
		
		public bool isBallMine(){
			return ballMine;
		}
		
		public void setIsBallMine(bool ballMine){
			this.ballMine = ballMine;
		}
		
		public float getBallMineStartTime(){
			return isBallMineStartTime;
		}
		
		public void setBallMineStartTime(float time){
			isBallMineStartTime = time;
		}
		
		public float getHowLongBallMine(){
			return Time.time - isBallMineStartTime;
		}
		
		float shootTime = 0;
		void controlBallMagnetism(){
			if (Time.time - shootTime < 0.5f) {
				ballMine = false;
				return;
			}
			// A car that does not hold the ball stays out while its own team has it.
			if (!ballMine) {
				if (player.getTeam ().teamHasTheBall) {
					return;
				}
			}
			
			Vector3 ballPosition = this.transform.position + this.transform.forward * 4.3f;
			if (Vector3.Distance (ball.transform.position, this.transform.position) < 5.5) {
				// Completes an assisted pass: within 5.5 units of the car, when both flags are
				// set, the ball snaps horizontally to the point ahead, takes the car's velocity,
				// and both flags are cleared.
				if (player.getBallAssistedToMe () 
				    && ball.isBallInAssitedState) {
					ball.getRigidBody ().position = new Vector3 (ballPosition.x, ball.getRigidBody ().position.y, ballPosition.z);
					ball.getRigidBody ().velocity = vehicleController.cachedRigidbody.velocity;
					ball.isBallInAssitedState = false;
					player.setBallAssistedToMe (false);
				}
			}
			
			// a little assiste to the ball
			if (Vector3.Distance (ball.transform.position, ballPosition) < 2.5) {
				// The pull points at the front point with its vertical part cut to 10% and has
				// strength 1000 * (0.5 + distance): 2500 at 2 units, 500 at 0.
				Vector3 force = ballPosition - ball.getRigidBody ().position;
				force.Normalize ();
				force.y = force.y * 0.1f;
				float forceDamp = 0.5f + Vector3.Distance (ball.getRigidBody ().position, ballPosition);
				ball.getRigidBody ().AddForce (force * 1000 * forceDamp);
			}
			
			
			// close the ball
			if (Vector3.Distance (ball.getRigidBody ().position, ballPosition) < 1.5f) {
				// On first capture the ball takes the car's velocity and the start time is
				// stamped, so getHowLongBallMine counts from here.
				if (!ballMine) {
					ball.getRigidBody().velocity = vehicleController.cachedRigidbody.velocity;

					isBallMineStartTime = Time.time;
				}
				
				ballMine = true;
				
			} else {
				ballMine = false;
			}
		}

		/// <summary>
		/// Applies a fixed force of 10000 along shootDirection; stamping shootTime keeps the magnet
		/// off for 0.5 seconds so it does not grab the ball straight back.
		/// </summary>
		public void shootBall(Vector3 shootDirection, float damp, float heightDamp){
			shootTime = Time.time;
			ball.getRigidBody().AddForce (shootDirection * 10000);
		}

	}
}
