/*
 * Holds one snapshot of player input that input sources fill and the car controller reads: drive
 * axes, shoot and pass states with their press timestamps, and one-shot action flags.
 * cloneUserInputs copies every field into a new object, so later edits to the source do not reach
 * the copy. resetFieldToBeCleaned clears the one-shot flags, and the power methods turn press time
 * into a 0 to 1 charge.
 */
using UnityEngine;

namespace RensaVex{
	public class UserInputs{
		//Vanilla
		public bool m_doReset;
		public float steerInput;
		public float forwardInput;
		public float reverseInput;
		public float handbrakeInput;
		
		//RensaVex Specials
		public bool isToShoot;
		public bool isToShootPressed;
		public float isToShootPressTime;
		public bool isToPass;
		public bool isToPassPressed;
		public float isToPassPressTime;
		public bool isToChangeCar;
		
		public Vector2 joystickDirection;
		public bool isToPressBall;
		public bool isToNitro;
		public bool isToJump;
		public Vector2 deltaTouchPosition;
		public EInputControllerType inputControllerType;

		public UserInputs(){
			
		}

		public UserInputs cloneUserInputs(){
			UserInputs clone = new UserInputs ();
			clone.m_doReset = this.m_doReset;
			clone.steerInput = this.steerInput;
			clone.forwardInput = this.forwardInput;
			clone.reverseInput = this.reverseInput;
			clone.handbrakeInput = this.handbrakeInput;
			clone.isToShoot = this.isToShoot;
			clone.isToShootPressed = this.isToShootPressed;
			clone.isToShootPressTime = this.isToShootPressTime;
			clone.isToPass = this.isToPass;
			clone.isToPassPressed = this.isToPassPressed;
			clone.isToPassPressTime = this.isToPassPressTime;
			clone.isToChangeCar = this.isToChangeCar;
			clone.joystickDirection = this.joystickDirection;
			clone.inputControllerType = this.inputControllerType;
			clone.isToNitro = this.isToNitro;
			clone.isToJump = this.isToJump;
			clone.isToPressBall = this.isToPressBall;
			clone.deltaTouchPosition = this.deltaTouchPosition;
			return clone;
		}

		/// <summary>
		/// Clears only the one-shot triggers; axes, the pressed states and their timestamps are
		/// kept.
		/// </summary>
		public void resetFieldToBeCleaned(){
			isToShoot = false;
			isToPass = false;
			m_doReset = false;
			isToChangeCar = false;
			isToNitro = false;
			isToJump = false;

		}

		/// <summary>
		/// Power rises linearly from the press timestamp and caps at 1 after 0.25 seconds; held 0.1
		/// seconds, it gives 0.4.
		/// </summary>
		public float getShootPower(){
			return Mathf.Min(1, (Time.time - isToShootPressTime)*4);
		}

		public float getPassPower(){
			return Mathf.Min(1, (Time.time - isToPassPressTime)*4);
		}

	}

}
