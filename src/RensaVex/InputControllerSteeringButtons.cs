/*
 * Button-steering controller. Left and right buttons set steerInput to -1, 0 or +1, and every
 * other control is a UI button callback that writes into the shared UserInputs. getUserInputs
 * computes nothing itself; it snapshots the state and clears the one-shot fields. Update runs the
 * shared touch and press-ball handling only while selected.
 */
using UnityEngine;

namespace RensaVex{
	public class InputControllerSteeringButtons : InputController, IInputController {

		void Start(){
			userInputs = new UserInputs ();


			// Reports the same type value as InputControllerSteeringWheel.
			inputControllerType = EInputControllerType.STEERING_WHEEL;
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

		/// <summary>
		/// steerInput is not recomputed here; it keeps whatever value the last steering button
		/// event set.
		/// </summary>
		public UserInputs getUserInputs(){


			UserInputs userInputsCopy = userInputs.cloneUserInputs ();
			userInputs.resetFieldToBeCleaned ();
			return userInputsCopy;
		}

		#region Gas Pedal Listeners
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
		#endregion

		#region Brake Listeners
		public void brakePressed(){
			userInputs.handbrakeInput = 1;
		}
		public void brakeReleased(){
			userInputs.handbrakeInput = 0;
		}
		#endregion

		#region Shooting Listeners
		public void shootPressed(){
			userInputs.isToShootPressTime = Time.time;
			userInputs.isToShootPressed = true;
		}
		/// <summary>
		/// isToShoot is raised only on release; the press time was stored when the button was
		/// pressed.
		/// </summary>
		public void shootReleased(){
			userInputs.isToShoot = true;
			userInputs.isToShootPressed = false;
		}

		#endregion

		#region Passing Listeners
		public void passPressed(){
			userInputs.isToPassPressTime = Time.time;
			userInputs.isToPassPressed = true;
		}
		public void passReleased(){
			userInputs.isToPass = true;
			userInputs.isToPassPressed = false;
		}
		#endregion

		public void changeCar(){
			userInputs.isToChangeCar = true;
		}

		/// <summary>
		/// Tracks which steering buttons are down, so a release can fall back to the side still
		/// held.
		/// </summary>
		bool steerLeftHeld, steerRightHeld;

		/// <summary>
		/// A press always wins, so pressing left while right is held steers -1. Example: press left
		/// (-1), press right (+1), release right, and steering returns to -1 because left is still
		/// held.
		/// </summary>
		public void steerLeftPressed(){
			steerLeftHeld = true;
			userInputs.steerInput = -1;
		}
		/// <summary>
		/// Releasing one side steers to the other while its button is still held, else to 0.
		/// </summary>
		public void steerLeftReleased(){
			steerLeftHeld = false;
			userInputs.steerInput = steerRightHeld ? +1 : 0;
		}
		public void steerRightPressed(){
			steerRightHeld = true;
			userInputs.steerInput = +1;
		}
		public void steerRightReleased(){
			steerRightHeld = false;
			userInputs.steerInput = steerLeftHeld ? -1 : 0;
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
