/*
 * Holds the five touch controllers found on the same GameObject and keeps one of them selected. UI
 * button images and the press-ball state are forwarded only to the selected controller, and only
 * when the value changes.
 */
using UnityEngine;


namespace RensaVex{
	public class InputManager : MonoBehaviour {

		public int controllerIndex = 1;
		private IInputController[] inputControllers;

		public Sprite[] backGroundLoaders;
		private int prevNitroImageIndex = 0;
		private int prevJumpImageIndex = 0;
		private bool prevPlayerHasTheBall = false;

		void Start(){
			// This overrides any Inspector value: play always starts on index 1, the joystick.
			controllerIndex = 1;
			inputControllers = new IInputController[5];

			inputControllers[0] = GetComponent<InputControllerAcceleratorWithGasSlider>();
			inputControllers[1] = GetComponent<InputControllerJoystick>();
			inputControllers[2] = GetComponent<InputControllerSteeringWheel>();
			inputControllers[3] = GetComponent<InputControllerAccelerator>();
			inputControllers[4]  = GetComponent<InputControllerSteeringButtons>();
			setSelection ();
		}

		void Update(){
		}

		public void setJumpButtonLoader(int imageIndex){
			// The cache is shared across controllers. The first request for index 0 is skipped
			// because the cache starts at 0. After a switch, the new controller is not updated
			// until the index changes.
			if (prevJumpImageIndex != imageIndex) {
				prevJumpImageIndex = imageIndex;
				inputControllers [controllerIndex].setJumpButtonLoader (backGroundLoaders [prevJumpImageIndex]);
			}

		}
		public void setNitroButtonLoader(int imageIndex){
			if (prevNitroImageIndex != imageIndex) {
				prevNitroImageIndex = imageIndex;
				inputControllers [controllerIndex].setNitroButtonLoader (backGroundLoaders [prevNitroImageIndex]);
			}
		}

		public void setPressShootButtons(bool playerHasTheBall){
			if (prevPlayerHasTheBall != playerHasTheBall) {
				prevPlayerHasTheBall = playerHasTheBall;
				inputControllers [controllerIndex].setPressShootButtons (prevPlayerHasTheBall);
			}
		}

		public IInputController getActiveIInputController(){
			return inputControllers[controllerIndex];
		}

		public void changeInputController(){
			controllerIndex++;
			// Cycles through the array: index 4 wraps to 0.
			if (controllerIndex >= inputControllers.Length) {
				controllerIndex = 0;
			}
			setSelection ();
		}

		private void setSelection (){
			// Every controller is told, so only the selected one processes touches in its Update.
			for (int i = 0; i < inputControllers.Length; i++) {
				if (i == controllerIndex) {
					inputControllers [i].setSelected (true);
				} else {
					inputControllers [i].setSelected (false);
				}
			}
		}

		public void changeInputController(int controllerIndex){
			// Out-of-range indexes are ignored and the current selection stays.
			if (controllerIndex >= inputControllers.Length || controllerIndex < 0) {
				return;
			}
			this.controllerIndex = controllerIndex;
			setSelection ();
		}

		public void resetInputControllers(){
			for (int i = 0; i < inputControllers.Length; i++) {
				if (i == controllerIndex) {
					inputControllers[i].resetController();

				}

			}
		}


	}
}
