/*
 * Keyboard controller using Unity's named input axes. The axes are read when getUserInputs is
 * polled. Update still runs the shared touch handling for the press-ball button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RensaVex{
	public class InputControllerKeyboard : InputController, IInputController {

		public bool continuousForwardAndReverse = true;
		public string steerAxis = "Horizontal";
		public string throttleAndBrakeAxis = "Vertical";
		public string handbrakeAxis = "Jump";
		public KeyCode resetVehicleKey = KeyCode.Return;

		private bool m_doReset;

		void Start(){
			userInputs = new UserInputs ();

			inputControllerType = EInputControllerType.KEYBOARD;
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
			// GetKeyDown is true only in the frame the key went down, so the reset request lasts
			// one frame.
			if (Input.GetKeyDown (resetVehicleKey)) {
				userInputs.m_doReset = true;
			} else {
				userInputs.m_doReset = false;
			}

			userInputs.steerInput = Mathf.Clamp(Input.GetAxis (steerAxis), -1f, 1f );
			// One axis feeds two inputs: -0.7 gives forward 0 and reverse 0.7.
			userInputs.forwardInput = Mathf.Clamp01(Input.GetAxis (throttleAndBrakeAxis));
			userInputs.reverseInput = Mathf.Clamp01(-Input.GetAxis (throttleAndBrakeAxis));
			userInputs.handbrakeInput = Mathf.Clamp01(Input.GetAxis (handbrakeAxis));


			// Returns the live object, not a copy, and clears no one-shot fields, unlike the touch
			// controllers.
			return userInputs;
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

		/// <summary>
		/// This class declares no resetController, so this calls the base one.
		/// </summary>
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
