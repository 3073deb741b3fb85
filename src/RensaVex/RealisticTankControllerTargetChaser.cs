/*
 * Runs the same eased-bearing chase as EVP5TargetChaser for an RTC tank, writing steer, gas and
 * brake to RTCTankController while the player is playing and not selected. Distance is measured
 * from the tank's centre, forward gas tapers inside 10 units and stops under 4, and only the
 * reversing branch also damps velocity.
 */
using UnityEngine;
using EVP;



namespace RensaVex
{
	public class RealisticTankControllerTargetChaser : MonoBehaviour 
	{
		public Vector3 targetPosition;
		private RTCTankController tankController;
		private bool m_doReset;

		private RealisticTankControllerPlayer player;

		public Transform targetTransform;

		private float lastBackwardDirectionSetTime;
		private float currentSteerAngle;




		private void Start ()
		{
			if (tankController == null) {
				tankController = GetComponent<RTCTankController> ();

			}
			if (player == null) {
				player = GetComponent<RealisticTankControllerPlayer>();
			}
			// The engine is switched on once here, which needs RTCTankController on this object.
			tankController.engineRunning = true;
		}


		private void Update ()
		{
			if (tankController == null)
				return;



		}

		private void FixedUpdate ()
		{
			if (tankController == null || player == null) {
				return;
			}
			if (!player.isToPlay) {
				return;
			}

			targetTransform.position = targetPosition;
			// Selected tanks are driven by the input controller, so only targetTransform is
			// updated for them.
			if (player.isSelected) {
				return;
			}
			float steer = 0;

			float forwardInput = 0;
			float reverseInput = 0;
			float handbrake = 0;

			bool backwardDirection = false;
			float throttle = 0;
			float brake = 0;

			// TARGET CHASER AI CODE
			Vector3 targetPositionRelativeToVehicle = tankController.transform.InverseTransformPoint(targetPosition);
			float targetSteerAngle = Mathf.Atan2(targetPositionRelativeToVehicle.x, targetPositionRelativeToVehicle.z) * Mathf.Rad2Deg;
			// Eases 1 percent of the way to the new bearing per step, as in the EVP chaser.
			currentSteerAngle = Mathf.Lerp(currentSteerAngle, targetSteerAngle, 0.01f);

			forwardInput = 0;
			reverseInput = 0;

			if (Mathf.Abs (currentSteerAngle) < 130) {
				backwardDirection = false;
				forwardInput = 1;
				reverseInput = 0;

				if (Mathf.Abs (targetSteerAngle) > 1.4) {
					if (targetSteerAngle > 0) {
						steer = Mathf.Abs (currentSteerAngle) / 180;
					} else {
						steer = -1 * Mathf.Abs (currentSteerAngle) / 180;
					}
				}

				float baacakDistance = Vector3.Distance (transform.position,targetPosition);
				if (baacakDistance < 10) {
					// Forward gas scales down inside 10 units, so 7 units gives 0.3; under 4 units
					// it brakes fully.
					forwardInput *= (10 - baacakDistance) / 10;

					if(baacakDistance < 4) {
						forwardInput = 0;
						brake = 1;
					}
				}

			} else {
				forwardInput = 0;
				reverseInput = 1;
				backwardDirection = true;

				if (Mathf.Abs(currentSteerAngle) > 1.4) {
					if (targetSteerAngle > 0) {
						// Reverse steering is measured from 130 with its sign flipped, so an eased
						// angle of 160 with a positive bearing gives about -0.17.
						steer = -Mathf.Abs (currentSteerAngle - 130) / 180;
					} else {
						steer = Mathf.Abs (currentSteerAngle + 130) / 180;
					}
				}

				float baacakDistance = Vector3.Distance (transform.position,targetPosition);
				if (baacakDistance < 10) {
					reverseInput *= (10 - baacakDistance) / 10;

					if(baacakDistance < 4) {
						reverseInput = 0;
						brake = 1;

						tankController.GetComponent<Rigidbody>().velocity *= 0.9f;
					}
				}

			}

			if (!backwardDirection) {
				throttle = forwardInput;
				brake = Mathf.Max(brake, reverseInput);
			} else {
				// Reverse mode is sent as negative gas.
				throttle = -reverseInput;
				brake = Mathf.Max(brake, 0);
			}




			tankController.steerInput = steer;
			tankController.gasInput = throttle;
			tankController.brakeInput = brake;
		}

	}
}
