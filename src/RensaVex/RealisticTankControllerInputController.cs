/*
 * Copies the UserInputs given to setInput onto the RTC tank controller every physics step, but
 * only while the sibling player is selected; null inputs leave the tank untouched.
 */
using UnityEngine;
using EVP;


namespace RensaVex
{
	public class RealisticTankControllerInputController : MonoBehaviour, IPlayerInputController
	{

		private RTCTankController tankController;
		private RealisticTankControllerPlayer player;
		private bool m_doReset;
		private UserInputs userInputs;

		[HeaderAttribute ("Input")]
		public bool continuousForwardAndReverse = true;
		public string steerAxis = "Horizontal";
		public string throttleAndBrakeAxis = "Vertical";
		public string handbrakeAxis = "Jump";
		public KeyCode resetVehicleKey = KeyCode.Return;

		void Start ()
		{
			if (tankController == null) {
				tankController = GetComponent<RTCTankController> ();
			}
			if (player == null) {
				player = GetComponent<RealisticTankControllerPlayer>(); 
			}
		}

		public void setInput (UserInputs userInputs)
		{
			this.userInputs = userInputs;
		}


		void FixedUpdate ()
		{
			if (player.isSelectedPlayer()) {
				if (userInputs == null) {
					return;
				}
				// Brake is taken from the handbrake input, not from a separate brake value.
				tankController.steerInput = userInputs.steerInput;
				tankController.gasInput = userInputs.forwardInput;
				tankController.brakeInput = userInputs.handbrakeInput;
				// Both flags are checked on each step they stay set, so a held shoot or change-car
				// flag repeats every FixedUpdate.
				if (userInputs.isToShoot) {
					player.shootBall (player.getShootForwardDirection(), 10, 0.5f,0.5f);
				}
				if (userInputs.isToChangeCar) {
					player.getTeam().changeSelectedCar (false);
				}
			}
		}

	
	}

}
