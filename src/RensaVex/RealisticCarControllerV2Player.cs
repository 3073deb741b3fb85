/*
 * Drives one car-shaped football player. initialize looks up the sibling components (car physics,
 * ball magnet, target chaser, input, particles), sets the capability coefficients and must run
 * first, since FixedUpdate and LateUpdate return until the initialized flag is set. Each physics
 * step looks for opponents just ahead to bump, then caps speed, applies nitro, ends jumps, pushes
 * the car down when it floats too high and rights it when overturned; LateUpdate keeps the shadow
 * on the ground. Shots and passes bend the requested direction toward an ideal target in
 * proportion to accuracy, then hand it to the ball magnet. The explicit IPlayer members forward to
 * the inherited Player members of the same names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RensaVex {
  public class RealisticCarControllerV2Player : Player , IPlayer {
    
    private RCCCarControllerV2 carController;
    private RealisticCarControllerV2BallMagnet vehicleBallMagnet;
    private RealisticCarControllerV2TargetChaser targetChaser;
    private RealisticCarControllerV2InputController inputController;
    private RealisticCarControllerV2ParticleController particleController;
	private bool initialized = false;
    /// <summary>
    /// Speed cap read from the capability coefficients in initialize and copied to the car
    /// controller as its first max speed.
    /// </summary>
    private float startMaxSpeed = 0;
    public bool isNitro = false;
    /// <summary>
    /// Time the last nitro began: controlNitro boosts for 2 seconds after it, and nitro refuses a
    /// new boost until nitroFillTimeDelta has passed since it.
    /// </summary>
    public float nitroTime = 0;
    /// <summary>
    /// Time the last jump began: controlJump clears isJumped 3 seconds after it, and jump refuses a
    /// new one until jumpFillTimeDelta has passed.
    /// </summary>
    public float jumpTime = 0;
    public bool isJumped = false;
    /// <summary>
    /// Floor height used by the height and overturn checks; it starts at the team's ortaNokta Y
    /// and, on fields that are not flat, is refreshed from the terrain raycast each LateUpdate.
    /// </summary>
    private float floorYposition = 0;
    private bool isFlatField = false;
    /// <summary>
    /// Seconds counted while the car is tilted between 60 and 300 degrees on z or x; once the total
    /// passes 1.5 the car is set upright.
    /// </summary>
    private float overturnedTime = 0;
    
    public int getPlayerIndex() {
      return playerIndex;
    }

    public void setPlayerIndex(int playerIndex) {
      this.playerIndex = playerIndex;
    }

    public Transform getTransform() {
      return transform;
    }

    public void setTargetPosition(Vector3 targetPosition) {
      targetChaser.targetPosition = targetPosition;
    }

    public Vector3 getTargetPosition() {
      return targetChaser.targetPosition;
    }

    public Transform getTargetChaserTargetTransform() {
      return targetChaser.targetTransform;
    }

    /// <summary>
    /// Returns the rigidbody velocity vector, not a scalar speed.
    /// </summary>
    public Vector3 getCurrentSpeed() {
      return carController.getRigidBody().velocity;
    }

    public void setFormationPosition(Vector3 formationPosition) {
      this.formationPosition = formationPosition;
    }

    public Vector3 getFormationPosition() {
      return formationPosition;
    }



    public IPlayerBallMagnet getBallMagnet() {
      return vehicleBallMagnet;
    }

    /// <summary>
    /// Relies on myteam.ball, the sibling components and playerShadow being present, since all of
    /// them are dereferenced here.
    /// </summary>
    public void initialize(Team myteam, PlayerCapabilityData playerCapabilityData) {
      myTeam = myteam;

      // The car controller is fetched only when unset, while the other components are looked up
      // again on every call.
      if(carController == null) {
        carController = GetComponent<RCCCarControllerV2>();
      }

      vehicleBallMagnet = GetComponent<RealisticCarControllerV2BallMagnet>();
      targetChaser = GetComponent<RealisticCarControllerV2TargetChaser>();
      inputController = GetComponent<RealisticCarControllerV2InputController>();
      particleController = GetComponent<RealisticCarControllerV2ParticleController>();
      playerSelectedIndicator = GameObject.FindObjectOfType<PlayerSelectedIndicator>();

      startPosition = transform.position;
      startRotation = transform.rotation;
      isToShoot = false;
      
      randomShootAngleDecreaser = 0f;
      randomShootAngleDecreasedime = Time.time;
      shootDistancePercentage = 10f;
      shootDistancePercentageChangeTime = Time.time + 5f;

      // The chaser starts by aiming at the ball's current position.
      targetChaser.targetPosition = myteam.ball.transform.position;
      vehicleBallMagnet.setBall(myteam.ball);

      // The user's team takes coefficients from the player data and field; other teams scale them
      // by their team power.
      if(myTeam.isMyTeam) {
        playerCapabilityCoefficients = PlayerCapabilityCoefficients.initializePlayerCapabilityCoefficientsWithPlayerRef(playerCapabilityData,RensaVexGameGlobals.getInstance().selectedField);
      } else {
        playerCapabilityCoefficients = PlayerCapabilityCoefficients.initializePlayerCapabilityCoefficientsWithTeamPower(myTeam.teamPower,playerCapabilityData,RensaVexGameGlobals.getInstance().selectedField);
      }
      
      // Copies the ice and sand wheel flags from the player data to every wheel collider under
      // this object.
      RCCWheelCollider[] whelLColliders = GetComponentsInChildren<RCCWheelCollider>();

      foreach(RCCWheelCollider wheelCollider in whelLColliders) {
        wheelCollider.hasIceWheels = playerCapabilityData.hasIceWheels;
        wheelCollider.hasSandWheels = playerCapabilityData.hasSandWheels;
      }
     

      initialized = true;

      // Detaching the shadow puts it in world space, so it no longer follows the car's tilt;
      // setShadowPositionAndRotation places it each LateUpdate.
      playerShadow.parent = null;
      
      startMaxSpeed = playerCapabilityCoefficients.maxPlayerSpeed;
      carController.maxspeed = startMaxSpeed;
      isJumped = false;
      isNitro = false;

      floorYposition = myteam.ortaNokta.position.y;
      isFlatField = RensaVexGameGlobals.getInstance().selectedField.isFlatField;
    }

    /// <summary>
    /// A positive distance is a distance-scaled shot and is ignored for 4 seconds after
    /// resetPlayer; zero or a negative distance aims at the opponent goal (opponentKale) and bends
    /// the direction toward it.
    /// </summary>
    public void shootBall(Vector3 shootDirection,float distance,float damp,float heightDamp) {
      if(distance > 0f && Time.time - resetTime < 4f) {
        return;
      }

      float distanceDamp = 1f;

      if(distance > 0f) {
        
        // The factor grows from 0.15 with distance and reaches 1.0 at 93.5; for a distance of 55
        // it is 0.15 + 0.5 = 0.65.
        distanceDamp = 0.15f + Mathf.Min(0.85f,distance/110f);
      } else {
        Vector3 ideal = (myTeam.opponentKale.position - myTeam.ball.transform.position).normalized;

        float angle = Vector3.Angle(shootDirection,ideal);

        // Inside the maximum angle the shot becomes a weighted average of ideal and requested
        // directions, with the ideal weighted by angle × accuracy / 5. Angle 20 and accuracy 0.5
        // give divider 2, so the result is (2 × ideal + requested) / 3, two thirds of the way
        // toward the goal before normalising.
        if(angle < PlayerCapabilityCoefficients.MAX_SHOOT_PASS_ANGLE) {
          
          float divider = (angle * playerCapabilityCoefficients.shootAccuraccy) / 5f;

          shootDirection = ((ideal * divider) + shootDirection) / (divider + 1f);
          shootDirection = shootDirection.normalized;
        }

        // rnd lies within ±0.25 × (1 − accuracy): accuracy 1 gives no height noise and accuracy 0
        // up to ±0.25, then the height factor is clamped to 0..1.
        float rnd = 0.5f*(0.5f - Random.value)*(1-playerCapabilityCoefficients.shootAccuraccy);
        heightDamp = Mathf.Clamp(heightDamp + rnd,0f,1f);
      }



      // Final power is damp scaled by the distance factor, capped at the shootPower capability.
      damp = Mathf.Min(damp*distanceDamp,getCapabilites().shootPower);

      vehicleBallMagnet.shootBall(shootDirection,damp,heightDamp);

      // An opponent ahead within kick distance is bumped at once, and the shot power feeds the
      // crash score.
      controlToKickOthers(false,damp);
    }

    /// <summary>
    /// FindMostAvailableAssistPlayers supplies candidate receivers; each is flagged as assisted at
    /// the current time, and the one with the smallest ground-plane angle from the car's forward is
    /// chosen. The requested direction is then bent toward it as in shootBall. With no candidate
    /// the direction is kept and only the height noise applies; here the power is not capped by
    /// shootPower.
    /// </summary>
    public void passBall(Vector3 shootDirection,float damp,float heightDamp) {

      float dist = 10f;
      
      List <IPlayer> track = FindMostAvailableAssistPlayers.findPlayer(this,myTeam.players,myTeam.opponentTeam.players,null,1,3f,dist,myTeam.opponentKale.position, false, false);
      Vector3 p = Vector3.zero;
      // Starting the best angle at 100 means a receiver more than 100 degrees off the car's
      // forward is never chosen.
      float pt = 100;
      bool di = false;
      foreach(IPlayer trackl in track) {

        trackl.setBallAssistedToMe(true);
        trackl.setBallAssistedTime(Time.time);
        myTeam.ball.isBallInAssitedState = true;


        // Both vectors are flattened to the ground plane so the angle ignores height.
        Vector3 trackPos = trackl.getTransform().position - transform.position;
        trackPos.y = 0;
        trackPos.Normalize();

        Vector3 transPos = transform.forward;
        transPos.y = 0;
        transPos.Normalize();

        float a = Vector3.Angle(transPos ,trackPos);
        if(pt > a ) {
          pt = a;
          p = trackl.getTransform().position;

          di = true;
        }
        
      }


      if(di) {
        
        // The ideal direction runs from the ball to the chosen receiver.
        Vector3 ideal = (p - myTeam.ball.transform.position).normalized;

        float angle = Vector3.Angle(shootDirection,ideal);

        if(angle < PlayerCapabilityCoefficients.MAX_SHOOT_PASS_ANGLE) {
          
          float divider = (angle * playerCapabilityCoefficients.shootAccuraccy) / 5f;

          shootDirection = ((ideal * divider) + shootDirection) / (divider + 1f);
          shootDirection = shootDirection.normalized;
        }
      }

      float rnd = 0.5f*(0.5f - Random.value)*(1-playerCapabilityCoefficients.shootAccuraccy);
      heightDamp = Mathf.Clamp(heightDamp + rnd,0f,1f);


      vehicleBallMagnet.shootBall(shootDirection,damp,heightDamp);
    }

    /// <summary>
    /// Stops all motion and restores the start pose; resetTime opens the 4-second window in which
    /// shootBall ignores distance shots.
    /// </summary>
    public void resetPlayer() {

      carController.getRigidBody().velocity = Vector3.zero;
      carController.getRigidBody().angularVelocity = Vector3.zero;
      
      transform.position = startPosition;
      transform.rotation = startRotation;
      resetTime = Time.time;
    }

    /// <summary>
    /// Unlike resetPlayer, it leaves resetTime alone and clears isToPlay, which makes the target
    /// chaser zero all car inputs until play resumes.
    /// </summary>
    public void resetPlayerWithPosition(Vector3 position) {
      carController.getRigidBody().velocity = Vector3.zero;
      carController.getRigidBody().angularVelocity = Vector3.zero;
      transform.position = position;
      transform.rotation = startRotation;
      
      isToPlay = false;
    }
    
    public IPlayerInputController getPlayerInputController() {
      return inputController;
    }


    private void setSelectedDirectionIndicatorPositionAndRotation() {
    }

    /// <summary>
    /// On a flat field the shadow sits 0.1 above the fixed floor height and only follows the car's
    /// yaw. Otherwise a ray cast down from 100 above the car onto terrainLayer finds the ground:
    /// the shadow is lifted 0.4 along the surface normal, laid on the slope, turned to the car's
    /// yaw, and the hit height becomes the new floor height. When the ray misses, the shadow and
    /// floor height keep their last values.
    /// </summary>
    private void setShadowPositionAndRotation() {
      if(isFlatField) {
        Vector3 rot =  playerShadow.gameObject.transform.rotation.eulerAngles;
			  Vector3 pos = playerShadow.gameObject.transform.position;
			  playerShadow.gameObject.transform.rotation = Quaternion.Euler(new Vector3(rot.x,transform.rotation.eulerAngles.y,rot.z));
			  playerShadow.gameObject.transform.position = new Vector3(transform.position.x,floorYposition + 0.1f,transform.position.z);
      } else {
        RaycastHit hit;

			  if(Physics.Raycast(transform.position + new Vector3(0,100f,0),Vector3.down,out hit,1000f,LayerMask.GetMask("terrainLayer"))) {
          
          floorYposition = hit.point.y;

			    playerShadow.transform.position = hit.point + (hit.normal * 0.4f);
			    playerShadow.transform.LookAt(hit.point + (hit.normal * 10f));
			    // LookAt pointed the shadow's forward along the normal; the 90-degree turn about x
			    // lays it against the surface.
			    playerShadow.transform.Rotate(90,0,0);
			    
			    Vector3 fixLook = playerShadow.transform.rotation.eulerAngles;
			    
			    // Adds the gap between the car's local yaw and the shadow's yaw so the shadow
			    // faces the car's heading.
			    playerShadow.transform.Rotate(0,transform.localRotation.eulerAngles.y - fixLook.y,0);
			  }
      }
    }

    public void findBallContackPointToFieldAndSetShadowPositionAndRotation() {
    }

    /// <summary>
    /// Runs after the frame's movement so the shadow follows the car's final pose.
    /// </summary>
    void LateUpdate() {
      if(!initialized) {
        return;
      }
      setShadowPositionAndRotation();
    }

    /// <summary>
    /// Players that are not selected look for opponents to bump on every physics step, with a
    /// delay; the speed, nitro, jump, height and overturn controls then run in that order.
    /// </summary>
    void FixedUpdate() {
      if(!initialized) {
        return;
      }
      if(!isSelectedPlayer()) {
        controlToKickOthers(true,0);
      } 


      controlMaxSpeed();
      controlNitro();
      controlJump();
      controlCarHeight();
      controlResetCar();
    }

    public bool isAmIInKicedState() {
      return vehicleBallMagnet.isIamKicked;
    }

    /// <summary>
    /// Ignored while already kicked or while jumped, so a car in its jump window cannot be bumped.
    /// </summary>
    public void kicked(Vector3 kickedPosition,float kickPower) {
      
      if(vehicleBallMagnet.isIamKicked) {
        return;
      }

      if(isJumped) {
        return;
      }

      vehicleBallMagnet.kicked(kickedPosition,kickPower);
      
      // Lowering the explosion centre by kickPower makes the force push the car upward as well as
      // away.
      kickedPosition.y -= kickPower * 1f;
      
      // Force is 150000 plus 1200000 × kickPower × (1 − endurance): kickPower 0.5 and endurance
      // 0.5 give 150000 + 300000 = 450000, and endurance 1 leaves only the base.
      float forcePower = 150000f + 1200000f * kickPower * (1 - playerCapabilityCoefficients.endurance);

      

      carController.getRigidBody().AddExplosionForce(forcePower,kickedPosition,130f);
    }

    /// <summary>
    /// Measures from a point onumdekiNoktaDistance ahead of the car and bumps each opponent within
    /// kickDistance of it. A player that is not selected skips this while holding the ball, or
    /// within 1 second of losing the ball or of being kicked. With withWaitTime each hit starts a
    /// delayed coroutine; otherwise the kick is immediate.
    /// </summary>
    public void controlToKickOthers(bool withWaitTime,float instantKickPower) {

      if(!isSelectedPlayer()) {
        if(vehicleBallMagnet.isBallMine()) {
          return;
        }

        if(Time.time - vehicleBallMagnet.isBallLooseTime < 1f) {
          return;
        }

        if(Time.time - vehicleBallMagnet.isIamKickedTime < 1f) {
          return;
        }
      }
      Vector3 onumdekiNokta = transform.position + transform.forward * playerCapabilityCoefficients.onumdekiNoktaDistance;

      for(int i = 0; i < myTeam.opponentTeam.players.Length ; i++) {
        float distance = Vector3.Distance(onumdekiNokta,myTeam.opponentTeam.players[i].getTransform().position);

        if(distance < (playerCapabilityCoefficients.kickDistance)) {
          if(withWaitTime) {
            StartCoroutine(IKickOpponentPlayer(myTeam.opponentTeam.players[i]));
          } else {
            if(myTeam.isMyTeam) {
              if(isSelectedPlayer()) {
                // Only the user's selected player scores: 10 plus 1500 × shot power, truncated, so
                // power 0.2 gives 310.
                myTeam.increaseCrashScore((int)(10 + (1500 * instantKickPower)));
              }
            }

            myTeam.opponentTeam.players[i].kicked(transform.position,playerCapabilityCoefficients.kickPower);
          }
        }
      }
    }

    /// <summary>
    /// The delay is kickReactionTimeDelta divided by min(1, 2 × aggresivity): aggression of 0.5 or
    /// more keeps the base delay and 0.25 doubles it. Non-user teams with the beginners flag wait 5
    /// seconds more, and after the wait the opponent must still be in range of the point ahead.
    /// </summary>
    private IEnumerator IKickOpponentPlayer(IPlayer oppPlayer) {
      float waitTime = playerCapabilityCoefficients.kickReactionTimeDelta / Mathf.Min(1f,myTeam.aggresivity*2f);

      if(!myTeam.isMyTeam) {
        if(playerCapabilityCoefficients.isKickLighterForBeginnersCup) {
          waitTime += 5f;
        }
      }

      yield return new WaitForSeconds(waitTime);
      Vector3 onumdekiNokta = transform.position + transform.forward * playerCapabilityCoefficients.onumdekiNoktaDistance;


      float distance = Vector3.Distance(onumdekiNokta,oppPlayer.getTransform().position);
      if(distance < (playerCapabilityCoefficients.kickDistance)) {
        oppPlayer.kicked(transform.position,playerCapabilityCoefficients.kickPower);
      }
    }

    /// <summary>
    /// Refused for non-user teams without jump capability, for unselected players within 2 seconds
    /// of startIsToPlayTime, and after a goal. Otherwise, once jumpFillTimeDelta has passed since
    /// the last jump, it adds 10 to the upward velocity and passes the new velocity to the ball
    /// magnet.
    /// </summary>
    public void jump() {
      if(!myTeam.isMyTeam) {
        if(!playerCapabilityCoefficients.isJumpAvailable) {
          return;
        }
      }

      if(!isSelectedPlayer()) {
        if(Time.time - startIsToPlayTime < 2f) {
          return;
        }
      }

      if(myTeam.ball.ballIsGoal) {
        return;
      }

      if(!isJumped) {
        if(Time.time - jumpTime > playerCapabilityCoefficients.jumpFillTimeDelta) {
          carController.getRigidBody().velocity += new Vector3(0,10,0);
          vehicleBallMagnet.jump(carController.getRigidBody().velocity);
          jumpTime = Time.time;
          isJumped = true;
          particleController.doJump();
        }
      }
    }

    /// <summary>
    /// Clearing isJumped after 3 seconds also makes the car bumpable again in kicked.
    /// </summary>
    private void controlJump() {
      if(isJumped) {
        if(Time.time - jumpTime > 3f) {
          isJumped = false;
        }
      }
    }

    /// <summary>
    /// For 2 seconds after nitroTime the whole velocity is replaced each physics step by nitroSpeed
    /// along the car's forward, vertical motion included.
    /// </summary>
    private void controlNitro() {
      if(isNitro) {
       if(Time.time - nitroTime < 2f) {
         carController.getRigidBody().velocity = carController.transform.forward * playerCapabilityCoefficients.nitroSpeed;
       } else {
         isNitro = false;
       }
      }
    }

    public void stopNitro() {
      isNitro = false;
    }

    /// <summary>
    /// Same gates as jump, with a 3-second start delay for unselected players and
    /// nitroFillTimeDelta as the recharge time.
    /// </summary>
    public void nitro() {
      if(!myTeam.isMyTeam) {
        if(!playerCapabilityCoefficients.isNitroAvailable) {
          return;
        }
      }

      if(!isSelectedPlayer()) {
        if(Time.time - startIsToPlayTime < 3f) {
          return;
        }
      }
      if(myTeam.ball.ballIsGoal) {
        return;
      }

      if(!isNitro) {
        if(Time.time - nitroTime > playerCapabilityCoefficients.nitroFillTimeDelta) {
          isNitro = true;
          nitroTime = Time.time;
          particleController.doNitro();;
        }
      }
    }

    /*0,1,2,3,4,5,6,7,8*/
    public int getNitroRechargeIndex() {
      // Progress is counted from one second after nitroTime, so with nitroFillTimeDelta 10, six
      // seconds after the boost gives 8 × 5 / 10 = 4, and 8 is reached one second after nitro is
      // usable again.
      return (int)Mathf.Max(0,Mathf.Min(8,(8 * ((Time.time - 1 - nitroTime) / playerCapabilityCoefficients.nitroFillTimeDelta))));
    }

    /*0,1,2,3,4,5,6,7,8*/
    public int getJumpRechargeIndex() {
      // Same 0..8 scale as the nitro index, using jumpTime and jumpFillTimeDelta.
      return (int)Mathf.Max(0,Mathf.Min(8,(8 * ((Time.time - 1 - jumpTime) / playerCapabilityCoefficients.jumpFillTimeDelta))));
    }
    
    public bool isBallInMagnetRange() {
      return vehicleBallMagnet.isBallInMagnetRange;
    }


    /// <summary>
    /// While holding the ball, opponents drop to (0.6 + 0.1 × aggresivity) of max speed, so 70% at
    /// aggression 1, and the user's team to 70%; otherwise the full capability speed applies. Gear
    /// 0's top speed follows, since the target chaser keeps the car in gear 0.
    /// </summary>
    private void controlMaxSpeed() {
      if(vehicleBallMagnet.ballMine) {
         
        if(!getTeam().isMyTeam) {
          carController.maxspeed = getCapabilites().maxPlayerSpeed * (0.6f + (0.1f * getTeam().aggresivity));
        } else {
          carController.maxspeed = getCapabilites().maxPlayerSpeed * 0.7f;
        }
      } else {
        carController.maxspeed = getCapabilites().maxPlayerSpeed;
      }

      carController.gearSpeed[0] = carController.maxspeed;
    }

    /// <summary>
    /// More than 15 away from the floor height, and not already falling faster than 0.5, the car is
    /// pushed down by 15000 × max(1, excess / 5); 25 above the floor gives an excess of 10 and a
    /// force of 30000.
    /// </summary>
    private void controlCarHeight() {
      float yP = Mathf.Abs(transform.position.y - floorYposition) - 15;

      if(yP > 0) {
         
        if(carController.getRigidBody().velocity.y > -0.5f) {
          carController.getRigidBody().AddForce(Vector3.down * 15000 * Mathf.Max(1,(yP/5)));
          Debug.Log("arabahavada " + yP);
        }
      }
    }

    /// <summary>
    /// Only within 5 of the floor height. Roll or pitch between 60 and 300 degrees counts as
    /// overturned, and both checks add to the same timer; past 1.5 seconds the car is set upright,
    /// lifted 3 units and the timer cleared.
    /// </summary>
    public void controlResetCar() {
      float ye = Mathf.Abs(transform.position.y - floorYposition);

      if(ye < 5) {
        if(transform.eulerAngles.z < 300) {
          if(transform.eulerAngles.z > 60) {
            overturnedTime += Time.deltaTime;

            if(overturnedTime > 1.5f) {
              transform.rotation = Quaternion.identity;
              transform.position = new Vector3(transform.position.x,transform.position.y + 3,transform.position.z);
              overturnedTime = 0;
            }
          }
        }

        if(transform.eulerAngles.x < 300) {
          if(transform.eulerAngles.x > 60) {
            overturnedTime += Time.deltaTime;

            if(overturnedTime > 1.5f) {
              transform.rotation = Quaternion.identity;
              transform.position = new Vector3(transform.position.x,transform.position.y + 3,transform.position.z);
              overturnedTime = 0;
            }
          }
        }
      }
    }



    void IPlayer.setPotentialBallAssistedToMe(bool isAssisted) {
     setPotentialBallAssistedToMe(isAssisted);
    }

    bool IPlayer.getPotentialBallAssistedToMe() {
      return getPotentialBallAssistedToMe();
    }


    bool IPlayer.isSelectedPlayer() {
      return isSelectedPlayer();
    }

    void IPlayer.setSelectedPlayer(bool isSelectedPlayer) {
      setSelectedPlayer(isSelectedPlayer);
    }

    void IPlayer.showSelectedPlayerIndicator(bool isToShow) {
      showSelectedPlayerIndicator(isToShow);
    }

    void IPlayer.setIsToWatchPlayerHasTheBall(bool isToWatch) {
      setIsToWatchPlayerHasTheBall(isToWatch);
    }

    void IPlayer.setTeamSelectedPlayer(IPlayer player) {
      setTeamSelectedPlayer(player);
    }

    float IPlayer.getBallChaseDirectionSetTime() {
      return getBallChaseDirectionSetTime();
    }

    int IPlayer.getChaseDirection() {
      return getChaseDirection();
    }

    void IPlayer.setBallChaseDirectionSetTime(float time) {
      setBallChaseDirectionSetTime(time);
    }

    void IPlayer.setChaseDirection(float direction) {
      setChaseDirection(direction);
    }


    void IPlayer.setBallAssistedToMe(bool isAssisted) {
      setBallAssistedToMe(isAssisted);
    }

    bool IPlayer.getBallAssistedToMe() {
      return getBallAssistedToMe();
    }


    void IPlayer.setBallAssistedTime(float assistTime) {
      setBallAssistedTime(assistTime);
    }

    float IPlayer.getBallAssistedTime() {
      return getBallAssistedTime();
    }

    Vector3 IPlayer.getShootForwardDirection() {
      return getShootForwardDirection();
    }

    void IPlayer.setPlayerRole(EPlayerRole playerRole) {
      setPlayerRole(playerRole);
    }
      
    EPlayerRole IPlayer.getPlayerRole() {
      return getPlayerRole();
    }

    void IPlayer.startToPlay() {
      startToPlay();
    }

    void IPlayer.stopToPlay() {
      stopToPlay();
    }

    Team IPlayer.getTeam() {
      return getTeam();
    }
    
    float IPlayer.getInstantDecisionTime() {
      return getInstantDecisionTime();
    }

    InstantDesicion IPlayer.getInstantDecision() {
      return getInstantDecision();
    }

    void IPlayer.setInstantDecisionTime(float desicionTime) {
      setInstantDecisionTime(desicionTime);
    }

    void IPlayer.setInstantDecision(InstantDesicion desicion) {
      setInstantDecision(desicion);
    }

    IPlayer IPlayer.getIPlayerToAssist() {
      return getIPlayerToAssist();
    }

    void IPlayer.setIPlayerToAssist(IPlayer playerToAssist) {
      setIPlayerToAssist(playerToAssist);
    }

    PlayerCapabilityCoefficients IPlayer.getCapabilites() {
      return getCapabilites();
    }

    void IPlayer.setCapabilites(PlayerCapabilityCoefficients playerCapabilityCoefficients) {
      setCapabilites(playerCapabilityCoefficients);
    }
    float IPlayer.getRandomValueForOneSecond() {
      return getRandomValueForOneSecond();
    }
    float IPlayer.getLastIsToShootCheckedTime() {
      return getLastIsToShootCheckedTime();
    }
    void IPlayer.setLastIsToShootCheckedTime(float checkedTime) {
      setLastIsToShootCheckedTime(checkedTime);
    }
    bool IPlayer.getIsToPlay() {
      return getIsToPlay();
    }
  }
}
