/*
 * Tilt-steering controller. Steering comes from the accelerometer, read when the game polls
 * getUserInputs. Throttle, brake, shoot, pass and the other actions are set by UI button
 * callbacks. Update runs the shared touch and press-ball handling only while this controller is
 * selected.
 */
using UnityEngine;

namespace RensaVex{
	public class InputControllerAccelerator : InputController, IInputController {

		void Start(){
			userInputs = new UserInputs ();

			inputControllerType = EInputControllerType.ACCELERATOR;
			userInputs.inputControllerType = inputControllerType;

		}

		void Update(){
			if (selectedController) {
				mobileInputAdjuster ();
				controlInputMobile ();
				controlPressBall ();
				userInputs.isToPressBall = isPressBallPressed;

			}

		}

		public UserInputs getUserInputs(){
			// Tilt is scaled by 1.5 and then clamped: acceleration.x 0.4 gives 0.6, and 1.2 gives
			// 1.8, which is clamped to 1.5.
			userInputs.steerInput = Mathf.Clamp( 1.5f * Input.acceleration.x, -1.5f, 1.5f );
			// The caller gets a snapshot. The live object then has its one-shot fields cleared, so
			// each trigger is reported once.
			UserInputs userInputsCopy = userInputs.cloneUserInputs ();
			userInputs.resetFieldToBeCleaned ();
			return userInputsCopy;
		}

		public void forwardGasPressed(){
			userInputs.forwardInput = 1;
		}
		public void forwardGasReleased(){
			userInputs.forwardInput = 0;
		}
		public void backwardGasPressed(){
			userInputs.reverseInput = 1;
		}
		public void backwardGasReleased(){
			userInputs.reverseInput = 0;
		}

		public void brakePressed(){
			userInputs.handbrakeInput = 1;
		}
		public void brakeReleased(){
			userInputs.handbrakeInput = 0;
		}
		/// <summary>
		/// Pressing only stores the press time and a held flag; isToShoot itself is raised on
		/// release.
		/// </summary>
		public void shootPressed(){
			userInputs.isToShootPressTime = Time.time;
			userInputs.isToShootPressed = true;
		}
		public void shootReleased(){
			userInputs.isToShoot = true;
			userInputs.isToShootPressed = false;
		}
		public void passPressed(){
			userInputs.isToPassPressTime = Time.time;
			userInputs.isToPassPressed = true;
		}
		public void passReleased(){
			userInputs.isToPass = true;
			userInputs.isToPassPressed = false;
		}
		public void changeCar(){
			userInputs.isToChangeCar = true;
		}
		public void jump(){
			userInputs.isToJump = true;
		}
		public void nitro(){
			userInputs.isToNitro = true;
		}

		public void pressBallPressed(){
			userInputs.isToPressBall = true;
		}
		public void pressBallReleased(){
			userInputs.isToPressBall = false;
		}

		#region implemented members of IInputController

		/// <summary>
		/// These explicit interface members forward to the shared base implementations.
		/// </summary>
		EInputControllerType IInputController.getInputControllerType ()
		{
			return getInputControllerType();
		}

		void IInputController.setJumpButtonLoader (Sprite sprite)
		{
			setJumpButtonLoader (sprite);
		}

		void IInputController.setNitroButtonLoader (Sprite sprite)
		{
			setNitroButtonLoader (sprite);
		}

		void IInputController.resetController ()
		{
			resetController ();
		}

		void IInputController.setPressShootButtons (bool playerHasTheBall)
		{
			setPressShootButtons (playerHasTheBall);
		}

		void IInputController.setSelected (bool selected)
		{
			setSelected (selected);
		}

		#endregion
	}
}
