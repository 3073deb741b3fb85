/*
 * Pulls the assigned ball toward a point 4.3 units ahead of the vehicle every physics step and
 * tracks whether the vehicle holds it. setBall must be called before the first FixedUpdate, since
 * the ball is read there.
 */
using UnityEngine;
using EVP;

namespace RensaVex
{
	public class RealisticTankControllerBallMagnet : MonoBehaviour, IPlayerBallMagnet
	{

		public Ball ball;
		public bool ballMine;
		public bool isMyTeam;
		public float isBallMineStartTime;
		public bool isIamKicked;
		public float isIamKickedTime;
		public bool isIamKickedSuper;

		public bool isNitro;
		public float isNitroTime;

		void Start ()
		{
			ballMine = false;
			isIamKicked = false;
			isIamKickedTime = Time.time;

			isIamKickedSuper = false;
		}



		void FixedUpdate ()
		{
			controlBallMagnetism ();
		}

		public bool isBallMine ()
		{
			return ballMine;
		}

		public void setIsBallMine (bool ballMine)
		{
			this.ballMine = ballMine;
		}

		public float getBallMineStartTime ()
		{
			return isBallMineStartTime; 
		}

		public void setBallMineStartTime (float time)
		{
			isBallMineStartTime = time;
		}

		public float getHowLongBallMine ()
		{
			return Time.time - isBallMineStartTime;
		}

		public void setBall (Ball ball)
		{
			this.ball = ball;
		}

		private void controlBallMagnetism ()
		{
			Vector3 onumdekiNokta = transform.position + transform.forward * 4.3f;
			if (Vector3.Distance (ball.transform.position, onumdekiNokta) < 2.5) {
				Vector3 dir = onumdekiNokta - ball.transform.position;
				dir.Normalize ();
				dir.y = dir.y * 0.1f;
				// The pull is mostly horizontal because dir.y is scaled by 0.1, and it grows with
				// distance: a ball 2 units away gets 1000 * 2.5 = 2500.
				float forceDamp = 0.5f + Vector3.Distance (ball.transform.position, onumdekiNokta);
				ball.getRigidBody ().AddForce (dir * 1000 * forceDamp);
			}
			// Ownership needs the tighter 1.5 radius; the start time is stamped only on the
			// false-to-true change, so getHowLongBallMine counts from first capture.
			if (Vector3.Distance (ball.transform.position, onumdekiNokta) < 1.5) {
				if (!ballMine) {
					isBallMineStartTime = Time.time;
				}
				ballMine = true;
			} else {
				ballMine = false;
			}
		}

		public void shootBall (Vector3 shootDirection,float damp,float heightDamp)
		{
			ball.getRigidBody ().AddForce (shootDirection * 10000);
		}


	}

}
