/*
 * Turns a target position into car-controller inputs on each physics step. The selected player's
 * target comes from user input; other players' targets are set from outside through targetPosition
 * and then moved away from nearby teammates. The steering angle to the target is smoothed: under
 * 130 degrees the car drives forward with steering that grows with the angle, and larger angles
 * reverse with a random full lock. When the player is out of play or a component is missing, all
 * inputs are zeroed.
 */
using UnityEngine;
using System.Linq;

namespace RensaVex {
  public class RealisticCarControllerV2TargetChaser : MonoBehaviour {
    public Vector3 targetPosition = Vector3.zero;


    private RCCCarControllerV2 carController;
    private bool m_doReset;

    private RealisticCarControllerV2Player player;
    private RealisticCarControllerV2InputController inputController;

    public Transform targetTransform;
    public Transform targetTransform2;

    private float lastBackwardDirectionSetTime;

    private float currentSteerAngle = 0f;


    public Vector3 previousPositionDeterminedTimeAgo;

    public Vector3 stuckedPosition;
    public Vector3 stuckedTarget;
    public bool isStuck;
    private float lastStuckedControlTime;
    private float reverseDesicionTime;

    #region Input
    private float steerInput = 0f;
    private float forwardInput = 0f;
    private float reverseInput = 0f;
    private float handbrakeInput = 0f;
    private bool reverse = false;
    private float throttleInput;
    private float brakeInput;
    #endregion

    /// <summary>
    /// Each component is fetched only when unset.
    /// </summary>
    void Start() {
      if(carController == null) {
        carController = GetComponent<RCCCarControllerV2>();
      }

      if(player == null) {
        player = GetComponent<RealisticCarControllerV2Player>();
      }

      if(inputController == null) {
        inputController = GetComponent<RealisticCarControllerV2InputController>();
      }
    }

	// Update is called once per frame
    void Update() {
      if(carController == null) {
        return;
      }
    }

    void FixedUpdate() {
      // Out of play or missing components: gas, brake, handbrake and steering are zeroed and no
      // steering is computed.
      if(carController == null || player == null || inputController == null || (!player.isToPlay) ) {
        if(carController != null) {
          carController.gasInput = 0f;
          carController.brakeInput = 0f;
          carController.handbrakeInput = 0f;
          carController.steerInput = 0f;
        }

        return;
      }

      // A joystick with no direction and no ball press stops the car and hides the indicators,
      // while any other joystick state recomputes the target. For other input types nothing
      // changes until the ball button is pressed, and nothing changes while the car holds the
      // ball; the previous car inputs stay in place.
      if(player.isSelectedPlayer()) {
        if(inputController.userInputs != null) {
          if(inputController.userInputs.inputControllerType == EInputControllerType.JOYSTICK) {
            if( (!inputController.userInputs.isToPressBall) && inputController.userInputs.joystickDirection.x == 0 && inputController.userInputs.joystickDirection.y == 0) {
              carController.gasInput = 0f;
              carController.brakeInput = 0f;
              carController.handbrakeInput = 0f;
              carController.steerInput = 0f;
              player.showDirectionIndicator(false);
              player.setSelectedIndicatorMaterial(false);
              return;
            } else {
              player.showDirectionIndicator(true);
              player.setSelectedIndicatorMaterial(inputController.userInputs.isToPressBall);
              setSelectedCarsTargetPosition();
            }
          } else {
            if(!inputController.userInputs.isToPressBall) {
              return;
            }
            if(player.getBallMagnet().isBallMine()) {
              return;
            }
            setSelectedCarsTargetPosition();
          }
        }
      } 
        
      forwardInput = 0f;
      reverseInput = 0f;
      handbrakeInput = 0f;
      reverse = false;
      throttleInput = 0f;
      brakeInput = 0f;

      if(targetTransform2 != null) {
        targetTransform2.position = targetPosition;
      }

      // Find the relative target's position from the car's position. Just like a local position but not.
      Vector3 localTarget = carController.transform.InverseTransformPoint(targetPosition);

      // Calculate the angle from the calculated local target position.
      float targetAngle = (Mathf.Atan2(localTarget.x,localTarget.z) * Mathf.Rad2Deg);
      // Eases toward the raw angle at 10 × deltaTime; with a 0.02 step each update closes 20% of
      // the gap.
      currentSteerAngle = Mathf.Lerp(currentSteerAngle, targetAngle, Time.deltaTime * 10.0f);
      forwardInput = 0f;
      reverseInput = 0f;

      // Forward driving needs a smoothed angle under 130 degrees and more than 1 second since the
      // last reverse steering pick.
      if(Mathf.Abs(currentSteerAngle) < 130f && Time.time - reverseDesicionTime > 1f) {
        reverse = false;
        forwardInput = 1;
        reverseInput = 0;

        // Within ±1.4 degrees of raw angle the wheels go straight; beyond that steering follows
        // the smoothed angle and saturates at 120, so 60 degrees gives 0.5.
        if(Mathf.Abs(targetAngle) > 1.4f) {
          if(targetAngle > 0) {
            steerInput = Mathf.Min(1f,Mathf.Abs(currentSteerAngle) / 120f);
          } else {
            steerInput = -1 * Mathf.Min(1f,Mathf.Abs(currentSteerAngle) / 120f);
          }
        } else {
          steerInput = 0f;
        }
      } else {
        forwardInput = 0;
        reverseInput = 1;

        reverse = true;
        // A new random full lock is picked no sooner than every 2 seconds, and each pick holds off
        // forward driving for 1 second.
        if(Time.time - reverseDesicionTime > 2f) {
          if(Random.value > 0.5) {
            steerInput = -1f;
          } else {
            steerInput = 1f;
          }

          reverseDesicionTime = Time.time;
        }
          
      }



      if(!reverse) {
        throttleInput = forwardInput;
        // Gear 0 is used in both directions; reversing is expressed through reverseGear and the
        // brake input.
        carController.currentGear = 0;
        carController.reverseGear = false;
        carController.gasInput = 1f;
        carController.brakeInput = brakeInput;
        carController.handbrakeInput = 0;
      } else {
        throttleInput = -reverseInput;
        carController.currentGear = 0;
        carController.gasInput = 0;
        carController.reverseGear = true;
        carController.brakeInput = reverseInput;
        carController.handbrakeInput = 0;
      }

      
      // The target steer is doubled and clamped, so 0.5 already means full lock, and the applied
      // value eases toward it at 30 × deltaTime.
      carController.steerInput = Mathf.Lerp(carController.steerInput,Mathf.Clamp(steerInput * 2,-1,1),Time.deltaTime * 30f);
      
      if(!player.isSelectedPlayer()) {
        controlNotToBotherMyTeamPlayers();
      }
    }

    /// <summary>
    /// The joystick direction becomes a one-unit offset from the car on world x and z, mirrored in
    /// rounds other than 1 and 3. With no direction, the ball button targets the ball unless the
    /// car already holds it, and otherwise the car targets its own position. Other input types
    /// target the ball under the same condition.
    /// </summary>
    private void setSelectedCarsTargetPosition() {
      if(player.isSelected) {
        if(inputController.userInputs == null) {
          return;
        }
        if(inputController.userInputs.inputControllerType == EInputControllerType.JOYSTICK) {
          Vector2 direction = inputController.userInputs.joystickDirection;
          if(Mathf.Abs(direction.y) > 0f ||Mathf.Abs(direction.x) > 0) {
            Vector3 jsDirection = new Vector3(0,0,0);
            jsDirection.z += direction.y;
            jsDirection.x += direction.x;

            if(RensaVexGameGlobals.getInstance().gameRound == 1 || RensaVexGameGlobals.getInstance().gameRound == 3) {
              targetPosition = transform.position + jsDirection;
            } else {
              targetPosition = transform.position - jsDirection;
            }

            
          } else {
            if(inputController.userInputs.isToPressBall && !player.getBallMagnet().isBallMine()) {
              targetPosition = player.getTeam().ball.transform.position;
            } else {
              targetPosition = this.transform.position;
            }
          }
        } else {
          if(inputController.userInputs.isToPressBall &&  (!player.getBallMagnet().isBallMine())) {
            targetPosition = player.getTeam().ball.transform.position;
          }
        }
      }
    }

    /// <summary>
    /// Every 3 seconds, compares the position with the last sample: a car that moved less than 2
    /// while more than 5 from its target is marked stuck, with stuckedTarget 20 units behind it,
    /// until it gets more than 2 from the stuck spot.
    /// </summary>
    private void controlStuck() {
      if(isStuck) {
        float d = Vector3.Distance(transform.position,stuckedPosition);

        if(d > 2f) {
          isStuck = false;
        }
      } else {
        if(Time.time - lastStuckedControlTime > 3f) {
          lastStuckedControlTime = Time.time;

          float dTarget = Vector3.Distance(transform.position,targetPosition);
          float d2 = Vector3.Distance(transform.position,previousPositionDeterminedTimeAgo);

          if(dTarget > 5f && d2 < 2f) {
            isStuck = true;
            stuckedPosition = this.transform.position;
            stuckedTarget = transform.position - (20 * player.getTransform().forward);
          }

          previousPositionDeterminedTimeAgo = this.transform.position;
        }
      }
    }

    /// <summary>
    /// Pushes the target 5 units straight away from the teammate holding the ball when closer than
    /// 5.
    /// </summary>
    private void controlNotToBotherMyTeamPlayerHasTheBall() {
      if(player.getBallMagnet().isBallMine()) {
        return;
      }
      if(player.getTeam().teamHasTheBall) {
        IPlayer playerHasTheBall = player.getTeam().players[player.getTeam().playerHasTheBallIndex];
        float distance = Vector3.Distance(transform.position,playerHasTheBall.getTransform().position);

        if(distance < 5f) {
          targetPosition = transform.position + (transform.position - playerHasTheBall.getTransform().position).normalized * 5f;
        }
      }
    }

    /// <summary>
    /// Each other teammate within 5 replaces the target with a point 5 units straight away from it,
    /// so with several close teammates the last in the array wins.
    /// </summary>
    private void controlNotToBotherMyTeamPlayers() {
      for(int i = 0; i < player.getTeam().players.Length; i++) {
        if(i == player.getPlayerIndex()) {
          continue;
        }

        IPlayer pl = player.getTeam().players[i];

        Vector3 plPos = transform.position + player.getCurrentSpeed().normalized * Mathf.Min(4,player.getCurrentSpeed().magnitude);

        float distance = Vector3.Distance(transform.position,pl.getTransform().position);

        if(distance < 5f) {
          targetPosition = transform.position + (transform.position - pl.getTransform().position).normalized * 5f;
        }
      }
    }
  }
}
