/*
 * Steering-wheel controller. Steering is read from a SteeringWheel component each time the game
 * polls getUserInputs. Throttle, brake, shoot, pass, jump, nitro and car change come from UI
 * button callbacks. Between polls the callbacks build up the shared UserInputs; a poll returns a
 * copy and then clears the one-shot fields, so a jump or shot is delivered once. Update runs the
 * shared touch and press-ball handling only while this controller is selected.
 */
using UnityEngine;

namespace RensaVex{
	/// <summary>
	/// Input controller steering wheel.
	/// </summary>	 
	public class InputControllerSteeringWheel : InputController, IInputController {


		public SteeringWheel steeringWheel;

		void Start(){
			userInputs = new UserInputs ();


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

		public UserInputs getUserInputs(){

			// Read at poll time rather than in Update, so the value is current for this snapshot.
			userInputs.steerInput = steeringWheel.GetInput ();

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
		/// <summary>
		/// Pressing stores the time and a held flag; the shoot request itself is raised in
		/// shootReleased.
		/// </summary>
		public void shootPressed(){
			userInputs.isToShootPressTime = Time.time;
			userInputs.isToShootPressed = true;
		}
		public void shootReleased(){
			userInputs.isToShoot = true;
			userInputs.isToShootPressed = false;
		}

		#endregion

		#region Passing Listeners
		/// <summary>
		/// Pass follows the same press-and-release pattern as shoot.
		/// </summary>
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
		/// These explicit interface members forward to the base implementations. resetController
		/// reaches the base one, since this class declares none.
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
