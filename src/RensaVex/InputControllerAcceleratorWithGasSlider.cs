/*
 * Tilt-steering controller with an on-screen gas slider, where the paddle's height inside a
 * background image chooses forward or reverse. Each selected frame, the shared touch pass finds UI
 * hits. A hit on the slider drags the paddle, clamped between two marker images, and recomputes
 * direction. The press-ball button and the slider exclude each other: press-ball is not checked
 * during a drag, and the slider is ignored while press-ball is held. getUserInputs turns direction
 * into gas and adds accelerometer steering.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RensaVex{
	public class InputControllerAcceleratorWithGasSlider : InputController, IInputController {
		public Vector3 direction;

		public Image paddle;
		public Image backGround;

		public Image paddleMinY;
		public Image paddleMaxYWithads;
		public Image paddleMaxYWithoutAds;

		/// <summary>
		/// Screen position of the background, taken once in Start. direction is measured from this
		/// point.
		/// </summary>
		public Vector3 paddleCenter;

		private bool isGasSliderDragging;

		void Start(){
			userInputs = new UserInputs ();
			inputControllerType = EInputControllerType.ACCELERATOR_WITH_GASSLIDER;
			userInputs.inputControllerType = inputControllerType;
			paddleCenter = backGround.rectTransform.position;
			calculateDirection ();

			// Play starts with the paddle at the top marker, so the car begins in forward.
			resetController ();
		}

		void Update(){
			if (selectedController) {
				mobileInputAdjuster ();
				controlInputMobile ();
				if (!isGasSliderDragging) {
					controlPressBall ();
					userInputs.isToPressBall = isPressBallPressed;
				}

				if (!isPressBallPressed) {
					controlGasSlider ();
				}

			}
				

		}

		public UserInputs getUserInputs(){

			// Gas comes only from the paddle: above center gives forward, and at or below center
			// gives reverse. So exactly one of them is 1, and the values set by the pedal
			// callbacks are overwritten here.
			if (direction.y > 0) {
				userInputs.forwardInput = 1;
				userInputs.reverseInput = 0;
			} else {
				userInputs.forwardInput = 0;
				userInputs.reverseInput = 1;
			}
			userInputs.steerInput =Mathf.Clamp( 1.5f * Input.acceleration.x, -1.5f, 1.5f );

			UserInputs userInputsCopy = userInputs.cloneUserInputs ();
			userInputs.resetFieldToBeCleaned ();
			return userInputsCopy;
		}

		/// <summary>
		/// This hides the base resetController. The class has no explicit
		/// IInputController.resetController, so interface calls map to this method.
		/// </summary>
		public void resetController(){
			resetPaddleToForward ();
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

		#region Shooting and Passing and Press Ball Listeners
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

		#endregion





		private void controlGasSlider(){
			bool gasSliderWasFound = false;
			Vector3 gasSliderFoundPosition = Vector3.zero;

			foreach (RaycastResult raycastResult in hits) {
				if(raycastResult.gameObject.name.Equals("imjoy")){
					gasSliderWasFound = true;
					// The hit's screen position is the finger's position, which becomes the
					// paddle's new y.
					gasSliderFoundPosition = raycastResult.screenPosition;
					break;
				}
			}

			if (gasSliderWasFound) {
				if (!isGasSliderDragging) {
					OnBeginDrag ();
					isGasSliderDragging = true;
				}
				OnDrag (gasSliderFoundPosition);
			} else {
				if (isGasSliderDragging) {
					isGasSliderDragging = false;
					OnEndDrag ();
				}
			}

		}




		#region Paddle Control

		public void OnBeginDrag ()
		{
			calculateDirection ();
		}

		public void OnDrag (Vector3 position)
		{

			float mPosTemp = position.y;

			// The y is clamped between the bottom marker and a top marker;
			// getRemoveAddProductPurchased decides which top marker applies.
			mPosTemp = Mathf.Max (paddleMinY.rectTransform.position.y, mPosTemp);
			if (RensaVexGameGlobals.getInstance ().getRemoveAddProductPurchased ()) {
				mPosTemp = Mathf.Min (paddleMaxYWithoutAds.rectTransform.position.y, mPosTemp);
			} else {
				mPosTemp = Mathf.Min (paddleMaxYWithads.rectTransform.position.y, mPosTemp);

			}
			paddle.rectTransform.position = new Vector3 (paddle.rectTransform.position.x, mPosTemp, 0);

			calculateDirection ();
		}

		/// <summary>
		/// Releasing leaves the paddle where it is, so the chosen direction stays until the next
		/// drag.
		/// </summary>
		public void OnEndDrag ()
		{
		}

		private void calculateDirection ()
		{
			Debug.Log ("paddle.rectTransform.position:y" + paddle.rectTransform.position.y);
			direction = paddle.rectTransform.position - paddleCenter;
			// The vertical offset is normalized by the background height. With a height of 200 and
			// the paddle 50 above center, y is 2*50/200 = 0.5. getUserInputs uses only its sign.
			direction.y = 2 * (direction.y / backGround.rectTransform.rect.height);


		}

		public void resetPaddleToForward(){
			float yFinalPos = 0;
			if (RensaVexGameGlobals.getInstance ().getRemoveAddProductPurchased ()) {
				yFinalPos = paddleMaxYWithoutAds.rectTransform.position.y;
			} else {
				yFinalPos = paddleMaxYWithads.rectTransform.position.y;
			}
			paddle.rectTransform.position = new Vector3 (paddle.rectTransform.position.x, yFinalPos, 0);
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
