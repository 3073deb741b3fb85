/*
 * Virtual-joystick controller. While a touch rests on the joystick image, the paddle follows the
 * finger, and its offset from the starting center becomes joystickDirection. Each selected frame,
 * the touch pass collects UI hits, and then press-ball handling and joystick handling each run
 * only when the other is not active. Dragging hides the press-ball button; releasing snaps the
 * paddle back to center and shows the button again. The other buttons write their values straight
 * into the shared UserInputs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RensaVex{
	public class InputControllerJoystick : InputController, IInputController {
		public Vector3 direction;

		public Image paddle;
		public Image backGround;
		/// <summary>
		/// Background position captured in Start. It is both the paddle's rest point and the origin
		/// for direction.
		/// </summary>
		public Vector3 paddleCenter;

		private bool isJoystickDragging;

		void Start(){
			userInputs = new UserInputs ();
			inputControllerType = EInputControllerType.JOYSTICK;
			userInputs.inputControllerType = inputControllerType;
			paddleCenter = backGround.rectTransform.position;
		}

		void Update(){
			if (selectedController) {
				mobileInputAdjuster ();
				controlInputMobile ();
				// Both outputs are cleared first, so a value from an earlier frame does not linger
				// when the branch that sets it is skipped.
				userInputs.isToPressBall = false;
				userInputs.joystickDirection = Vector3.zero;

				if (!isJoystickDragging) {
					controlPressBall ();
					userInputs.isToPressBall = isPressBallPressed;
				}

				if (!isPressBallPressed) {
					controlJoystick ();
					userInputs.joystickDirection = direction;
				}

			}
		}

		/// <summary>
		/// This hides the base resetController. The class declares no explicit
		/// IInputController.resetController, so interface calls map here.
		/// </summary>
		public void resetController(){
			resetPaddleToCenter ();
		}

		public UserInputs getUserInputs(){
			// This overwrites the value Update left, including the zero set while press-ball is
			// held, with the current paddle offset.
			userInputs.joystickDirection = direction;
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

		#region Paddle Control

		private void controlJoystick(){
			bool joystickWasFound = false;
			Vector3 joystickFoundPosition = Vector3.zero;

			foreach (RaycastResult raycastResult in hits) {
				if(raycastResult.gameObject.name.Equals("imjoy")){
					joystickWasFound = true;
					joystickFoundPosition = raycastResult.screenPosition;
					break;
				}
			}

			if (joystickWasFound) {
				if (!isJoystickDragging) {
					OnBeginDrag ();
					isJoystickDragging = true;
				}
				OnDrag (joystickFoundPosition);
			} else {
				if (isJoystickDragging) {
					isJoystickDragging = false;
					OnEndDrag ();
				}
			}

		}


		public void OnBeginDrag ()
		{
			calculateDirection ();
			hidePressButton ();
		}

		public void OnDrag (Vector3 position)
		{
			// There is no clamping: the paddle goes wherever the finger is, as long as that point
			// still hits the joystick image.
			paddle.rectTransform.position =position;
			calculateDirection ();
		}

		public void OnEndDrag ()
		{
			paddle.rectTransform.position = paddleCenter;
			calculateDirection ();
			showPressButton ();
		}

		private void calculateDirection ()
		{
			// This is a raw screen-space offset, not normalized. A paddle 40 right of and 30 above
			// center gives x 40 and y 30.
			direction = paddle.rectTransform.position - paddleCenter;
		}

		public void resetPaddleToCenter(){
			paddle.rectTransform.position = paddleCenter;
			calculateDirection ();
		}


		#endregion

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
