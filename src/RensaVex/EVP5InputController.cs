/*
 * Drives the selected car's vehicle controller from a UserInputs object passed in through
 * setInput, once per physics step. For non-joystick input types, steering, forward throttle,
 * handbrake and reset are copied onto the vehicle; for every type, the shoot and change-car flags
 * act on the player and its team. Start looks up the vehicle and player components only when they
 * are not already assigned. Other methods read Unity's Input directly as keyboard or tilt sources.
 */
using UnityEngine;
using RensaVex;

namespace RensaVex{
	public class EVP5InputController : MonoBehaviour  , IPlayerInputController{
		EVP.VehicleController vehicle;
		EVP5Player player;
		
		public UserInputs userInputs;

		private bool m_doReset;
		
		public bool continuousForwardAndReverse = true;
		public string steerAxis = "Horizontal";
		public string throttleAndBrakeAxis = "Vertical";
		public string handbrakeAxis = "Jump";
		
		public KeyCode resetVehicleKey = KeyCode.Return;

		void Start () {
			if (vehicle == null)
				vehicle = GetComponent<EVP.VehicleController> ();
			
			if(player == null)
				player = GetComponent<EVP5Player>();
		}

		public void setInput(UserInputs userInputs){
			this.userInputs = userInputs;
		}

		void FixedUpdate(){
			// Only the selected car reads input, and a null userInputs makes the step do nothing.
			if (player.isSelected) {
				if(userInputs == null){
					return;
				}
				
				if (userInputs.inputControllerType != EInputControllerType.JOYSTICK) {
					vehicle.steerInput = userInputs.steerInput;
					// Negative forward values are skipped, so throttle keeps its previous value.
					if (userInputs.forwardInput >= 0) {
						vehicle.throttleInput = userInputs.forwardInput;
					}
					vehicle.handbrakeInput = userInputs.handbrakeInput;

					if (  userInputs.m_doReset) {
						vehicle.ResetVehicle ();
					}
				
				
				}
				
				// Holding the ball shoots with a vertical damp of 0.3 + 0.08 * teamPower plus up
				// to 0.2 at random, so teamPower 5 gives 0.7 to 0.9; without the ball, the player
				// tries to kick others instead.
				if(userInputs.isToShoot){
					if(player.getBallMagnet().isBallMine()){
						float diveForce = 0;
						float verticalDamp = 0.3f + 0.08f*player.getTeam().teamPower + Random.value * 0.2f;
						player.shootBall(player.getShootForwardDirection()  , 30, verticalDamp, diveForce);
					}
					else{
						//enemy is shooting
						player.controlToKickOthers(false);

					}
				}
				
				if(userInputs.isToChangeCar){
					player.getTeam().changeSelectedCar(false);
				}
				
				
				
			}
		}

		void FixedUpdateOld () {
			if (player.isSelected) {
				if (Input.GetKeyDown (resetVehicleKey)) {
					m_doReset = true;
				}
			
				float steerInput = Mathf.Clamp (Input.GetAxis (steerAxis), -1, 1);
				float throttleInput = Mathf.Clamp01 (Input.GetAxis (throttleAndBrakeAxis));
				float brakeInput = Mathf.Clamp01 (-Input.GetAxis (throttleAndBrakeAxis));
				float handBrakeInput = Mathf.Clamp01 (Input.GetAxis (handbrakeAxis));
			}
		}

		void controlMobileInput(){
			// Tilt steers, and throttle is held at a constant 0.2.
			vehicle.steerInput = Input.acceleration.x;
			vehicle.throttleInput = 0.2f;
			vehicle.brakeInput = 0;
			vehicle.handbrakeInput =0;
		}

		void controlDesktopInput(){
			if (vehicle == null)
				return;
				

			if (Input.GetKeyDown (resetVehicleKey)) {
				m_doReset = true;
			}

			// Capture the input.
			float steerInput = Mathf.Clamp (Input.GetAxis (steerAxis), -1, 1);
			float throttleInput = Mathf.Clamp01 (Input.GetAxis (throttleAndBrakeAxis));
			float brakeInput = Mathf.Clamp01 (-Input.GetAxis (throttleAndBrakeAxis));
			float handBrakeInput = Mathf.Clamp01 (Input.GetAxis (handbrakeAxis));

			float throttle = 0;
			float brakinput = 0;
			// This calculates the car controls. The "Continuous Forward And Back" control method allows the player to
			// press "back" to brake, and then release and press again to go into reverse. This is the default control
			// method used in most racing games.
			if (continuousForwardAndReverse) {
				// Moving forward faster than 0.1 passes throttle and brake through. Otherwise back
				// input over 0.1 becomes reverse throttle, and forward input over 0.1 while
				// reversing faster than 0.1 acts as a brake. Example: speed -2 with forward 0.8
				// gives throttle 0 and brake 0.8.
				float deadZone = 0.1f;
				float deadZoneA = 0.1f;
				//forwardandbackward car
				if (vehicle.speed > deadZone) {
					throttle = throttleInput;
					brakinput = brakeInput;
				

				
				} else if (brakeInput > deadZoneA) {
					throttle = -brakeInput;
					brakinput = 0;
				} else if (throttleInput > deadZoneA) {
					if (vehicle.speed < -deadZone) {
						throttle = 0;
						brakinput = throttleInput;
					} else {

						throttle = throttleInput;
						brakinput = 0;
					}
				}
			} else {
				// If a Control key is pressed, the input is reverse. Otherwise the input is forward and brake.
				bool wantsToReverse = (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl));
			
				// Without Control held, back input brakes; with it held, back input becomes
				// reverse throttle.
				if (!wantsToReverse) {
					throttle = throttleInput;
					brakinput = brakeInput;
				} else {
					throttle = -brakeInput;
					brakinput = 0;
				}
			}


		


			// Set the vehicle inputs.
			vehicle.steerInput = steerInput;
			vehicle.throttleInput = throttle;
			vehicle.brakeInput = brakinput;
			vehicle.handbrakeInput = handBrakeInput;

			// The reset request is one-shot and is cleared once the vehicle has been reset.
			if (m_doReset) {
				vehicle.ResetVehicle ();
				m_doReset = false;
			}
		}
	}


}
