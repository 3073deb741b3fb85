/*
 * Drives an EVP vehicle toward targetPosition each physics step through the VehicleController's
 * steer, throttle and brake inputs, but only while the sibling EVP5Player reports isToPlay. For a
 * selected joystick player, the target is first rebuilt from the stick or the ball; a selected
 * player with another input type gets no inputs from here. Steering eases toward the target
 * bearing and flips to reversing once that eased angle reaches 130 degrees.
 */
using UnityEngine;
using EVP;

namespace RensaVex
{
	public class EVP5TargetChaser : MonoBehaviour 
	{
		public Vector3 targetPosition;

		private VehicleController vehicle;
		private bool m_doReset;

		private EVP5Player player;

		public Transform targetTransform;

		private float lastBackwardDirectionSetTime;
		private float currentSteerAngle;

		private EVP5InputController inputController;


		private void Start ()
		{
			if (vehicle == null) {
				vehicle = GetComponent<VehicleController> ();

			}
			if (player == null) {
				player = GetComponent<EVP5Player>();

			}

			if (inputController == null) {
				inputController = GetComponent<EVP5InputController> ();
			}
		}


		private void Update ()
		{
			if (vehicle == null)
				return;



		}




		private void FixedUpdate ()
		{
			if (vehicle == null || player == null) {
				return;
			}


			if (!player.isToPlay) {
				return;
			}
			// targetTransform must be assigned before play, because it is moved onto the target
			// every step.
			targetTransform.position = targetPosition;


			
			if (player.isSelectedPlayer()) {
				if (inputController.userInputs != null && inputController.userInputs.inputControllerType != EInputControllerType.JOYSTICK) {
					return;
				}
				setSelectedCarsTargetPosition ();
			}
			float steer = 0;
			float forwardInput = 0;
			float reverseInput = 0;
			float handbrake = 0;

			bool backwardDirection = false;
			float throttle = 0;
			float brake = 0;



			// TARGET CHASER AI CODE
			Vector3 targetPositionRelativeToVehicle = vehicle.transform.InverseTransformPoint(targetPosition);
			// This is the bearing of the target in the vehicle's frame: 0 ahead, positive to the
			// right, 180 or -180 behind; a local offset of (1, 0, 1) gives 45.
			float targetSteerAngle = Mathf.Atan2(targetPositionRelativeToVehicle.x, targetPositionRelativeToVehicle.z) * Mathf.Rad2Deg;
			// Moves 1 percent of the way per step, so a jump in bearing from 0 to 90 raises the
			// eased angle to only 0.9 on the first step.
			currentSteerAngle = Mathf.Lerp(currentSteerAngle, targetSteerAngle, 0.01f);

			forwardInput = 0;
			reverseInput = 0;

			// Distance is judged from this point 4.3 units ahead, not from the vehicle's centre.
			Vector3 onParticle = transform.position + transform.forward * 4.3f;
			float baacakDistance = Vector3.Distance (onParticle, targetPosition);

			if (Mathf.Abs (currentSteerAngle) < 130) {
				backwardDirection = false;
				forwardInput = 1;
				reverseInput = 0;

				// Steer is the eased angle's magnitude over 180, signed by the raw bearing, and
				// stays 0 while the bearing is within 1.4 degrees.
				if (Mathf.Abs (targetSteerAngle) > 1.4) {
					if (targetSteerAngle > 0) {
						steer = Mathf.Abs (currentSteerAngle) / 180;
					} else {
						steer = -1 * Mathf.Abs (currentSteerAngle) / 180;
					}
				}

				// Throttle tapers inside 3 units, so 1.5 units gives 0.5; under 0.5 units it
				// brakes fully and cuts velocity by 10 percent per step.
				if (baacakDistance < 3) {
					forwardInput *= (3 - baacakDistance) / 3;

					if(baacakDistance < 0.5f) {
						forwardInput = 0;
						brake = 1;

						vehicle.GetComponent<Rigidbody>().velocity *= 0.9f;
					}
				}

			} else {
				forwardInput = 0;
				reverseInput = 1;
				backwardDirection = true;

				if (Mathf.Abs (currentSteerAngle) > 1.4) {
					if (targetSteerAngle > 0) {
						// Reverse steering is measured from 130 and its sign is flipped: an eased
						// angle of 160 with a positive bearing gives -30 / 180, about -0.17.
						steer = -Mathf.Abs (currentSteerAngle - 130) / 180;
					} else {
						steer = Mathf.Abs (currentSteerAngle + 130) / 180;
					}
				}

				if (baacakDistance < 10) {
					reverseInput *= (10 - baacakDistance) / 10;

					if(baacakDistance < 4) {
						reverseInput = 0;
						brake = 1;

						vehicle.GetComponent<Rigidbody> ().velocity *= 0.9f;
					}
				}

			}

			if (!backwardDirection) {
				throttle = forwardInput;
				brake = Mathf.Max(brake, reverseInput);
			} else {
				throttle = -reverseInput;
				brake = Mathf.Max(brake, 0);
			}

			vehicle.steerInput = steer;
			vehicle.throttleInput = throttle;
			vehicle.brakeInput = brake;
			vehicle.handbrakeInput = handbrake;
			
			if (m_doReset)
			{
				vehicle.ResetVehicle();
				m_doReset = false;
			}
		}


		private void setSelectedCarsTargetPosition () 
		{

			if (player.isSelected) {
				if ( inputController.userInputs == null) {
					return;
				}
				if (inputController.userInputs.inputControllerType == EInputControllerType.JOYSTICK) {
					Vector2 direction = inputController.userInputs.joystickDirection;
					// The stick's x and y become a world x/z offset from the vehicle, negated
					// outside rounds 1 and 3; stick (0.5, -1) in round 2 targets position + (-0.5,
					// 0, 1).
					if (Mathf.Abs (direction.y) > 0 || Mathf.Abs (direction.x) > 0) {
						Vector3 jsDirection = new Vector3(0, 0, 0);
						jsDirection.z += direction.y;
						jsDirection.x += direction.x;
						if (RensaVexGameGlobals.getInstance ().gameRound == 1 || RensaVexGameGlobals.getInstance ().gameRound == 3) {
							targetPosition = transform.position + (jsDirection);
							Debug.Log ("ZZZ1111:" + Time.time);
						} else {
							targetPosition = transform.position + (-(jsDirection));
							Debug.Log ("ZZZ2222:" + Time.time);
						}
						
					} else if (inputController.userInputs.isToPressBall && !player.getBallMagnet ().isBallMine ()) {
						// With the stick centred, a press-ball request chases the ball unless the
						// magnet already reports it as this player's.
						targetPosition = player.getTeam ().ball.transform.position;
						Debug.Log ("ZZZ3333:" + Time.time);
					} else {
						targetPosition = transform.position;
						Debug.Log ("ZZZ4444:" + Time.time);
					}
				} else {
					return;
				}

			}
		}

	}
}
