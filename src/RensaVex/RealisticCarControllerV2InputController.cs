/*
 * Each physics step, while this car is the selected player and has inputs, turns user inputs into
 * car controls and actions. Driving values are applied only for non-joystick input and while the
 * ball-press input is off. After that, shoot, pass, car change, nitro and jump are handled in that
 * order.
 */
using UnityEngine;
using RensaVex;
using UnityEngine.UI;

namespace RensaVex{
public class RealisticCarControllerV2InputController : MonoBehaviour, IPlayerInputController {

	RCCCarControllerV2 carController;
	RealisticCarControllerV2Player player;

	public UserInputs userInputs;

	float curSteeringInput;

	void Start () {
		if(carController == null){
			carController = GetComponent<RCCCarControllerV2>();
		}
		if(player == null){
			player = GetComponent<RealisticCarControllerV2Player>();
		}
	}

	public void setInput(UserInputs userInputs){
		this.userInputs = userInputs;
	}

	void FixedUpdate () {
		if(player.isSelectedPlayer()){
			if(userInputs == null){
				return;
			}

			if (userInputs != null && userInputs.inputControllerType != EInputControllerType.JOYSTICK && !userInputs.isToPressBall) {
				carController.gasInput = userInputs.forwardInput;

				carController.brakeInput = userInputs.reverseInput;
				
				// Steering eases toward the input by deltaTime × 3 each step. At deltaTime 0.02 it
				// closes 6 percent of the gap per step.
				curSteeringInput = Mathf.Lerp (curSteeringInput, userInputs.steerInput, Time.deltaTime * 3);
				carController.steerInput = curSteeringInput;


				// This is the speed along the car's own forward axis, negative when rolling
				// backward.
				float velocityZ = carController.transform.InverseTransformDirection(carController.getRigidBody().velocity).z;
				carController.handbrakeInput = 0;

				// When the input opposes the current motion beyond 1 unit/s, the handbrake engages
				// and velocity drops 15 percent each step. `&&` binds before `||`, so each
				// direction is tested as its own pair.
				if(velocityZ > 1 && userInputs.reverseInput > 0 ||  velocityZ < -1 && userInputs.forwardInput > 0){
					carController.handbrakeInput = 1;
					carController.getRigidBody().velocity *= 0.85f ;
				}
			}
			
			if(userInputs != null && userInputs.isToShoot){
				// Height is ten times the vertical drag as a fraction of screen height, capped at
				// 0.9. A 54 pixel drag on a 1080 pixel screen gives 0.5.
				float height = Mathf.Min(0.9f, 10*(userInputs.deltaTouchPosition).y/Screen.height);
				float power = userInputs.getShootPower()*player.getCapabilites().shootPower;
				player.shootBall(player.getShootForwardDirection(), 0, power, height);
				player.controlToKickOthers(false, power);
			}
			if(userInputs != null && userInputs.isToPass){
				float height = Mathf.Min(0.9f, 10*(userInputs.deltaTouchPosition).y/Screen.height);
				float power = userInputs.getPassPower()*player.getCapabilites().shootPower;
				player.passBall(player.getShootForwardDirection(), power, height);
			}
			// The car can only be changed while it is not holding the ball. Clearing `userInputs`
			// skips the nitro and jump checks for the rest of this step.
			if(userInputs != null && userInputs.isToChangeCar && !player.getBallMagnet().isBallMine()){
				userInputs = null;
				player.getTeam().changeSelectedCar(false);
			}
			if(userInputs != null && userInputs.isToNitro){
				player.nitro();	
			}
			if(userInputs != null && userInputs.isToJump){
				player.jump();	
			}
		}
	}
}
}
