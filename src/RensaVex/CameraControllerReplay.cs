/*
 * Replay camera that stays at a fixed spot and turns to follow a moving target.
 * setPositionOfReplayCamera places it at one of four preset transforms, chosen by which side
 * scored, and then restarts the smoothed look point. After the level loads, watchBall eases that
 * look point toward the target every frame. The easing is fast for the first ten frames after a
 * restart and slow afterwards, so a cut to a new spot settles quickly before the camera tracks
 * smoothly.
 */
using UnityEngine;

namespace RensaVex {
	public class CameraControllerReplay:CameraController, ICameraController {
		
		public float distance = 10.0f;
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;
		public float extraHeight = 2.0f;
		
		
		private bool initialized;
		
		
		public Transform oppKaleReplayCameraPosMiddle;
		public Transform oppKaleReplayCameraPosBackGoal;
		public Transform oppKaleReplayCameraPosLeft;
		public Transform oppKaleReplayCameraPosRight;
		
		public Transform myKaleReplayCameraPosMiddle;
		public Transform myKaleReplayCameraPosBackGoal;
		public Transform myKaleReplayCameraPosLeft;
		public Transform myKaleReplayCameraPosRight;

		/// <summary>
		/// The smoothed point the camera looks at. It trails the target instead of snapping to it.
		/// </summary>
		private Vector3 previousPosition;
		
		void Start () {
			initialized = false;
			cameraControllerType = ECameraControllerType.REPLAY;
		}
		
		void initialize() {
			
			initialized = true;
			
		}
		
		public void updateCamPos() {
			
			if(!initialized) {
				if(RensaVexGameGlobals.getInstance().levelLoaded) {
					initialize();
				}
				return;
			}
			watchBall();
		}
		
		/// <summary>
		/// Counts frames since the last restart. Below 10, the look point catches up at ten times
		/// the normal rate.
		/// </summary>
		private int mecburCounter=0;
				
		void watchBall() {
			
			if(!target) return;
			if(mecburCounter < 10) {
				// The factor is 10 * deltaTime: at 60 fps this is about 0.167, so roughly a sixth
				// of the gap closes each frame. Vector3.Lerp clamps the factor to 1 at very low
				// frame rates. Afterwards the factor drops to deltaTime, about 0.017.
				previousPosition = Vector3.Lerp(previousPosition, target.position, 10f * Time.deltaTime);
				mecburCounter++;
			} else {
				previousPosition = Vector3.Lerp(previousPosition, target.position, Time.deltaTime);	
			}

			
			cameraParentTransform.LookAt(previousPosition);
		}
		
		/// <summary>
		/// Aims straight at the target once but leaves previousPosition unchanged, so watchBall
		/// eases from the old look point afterwards.
		/// </summary>
		public void reset() {
			if(!target) return;
			cameraParentTransform.LookAt(target.position);			
		}
		
		public void resetForRestart() {
			
		}
		
		public void setTarget(Transform target) {
			this.target = target;
			// Seeding the look point at the target stops the first frames from turning the camera
			// in from wherever the point was before.
			previousPosition = target.position;
		}
		
		/// <summary>
		/// 0 - Ortada, 1 - Back to goal, 2 - sağIlerde, 3 - sağUzaklarda 
		/// </summary>
		/// <param name="myTeamScored">If set to <c>true</c> my team scored.</param>
		/// <param name="pos">Position.</param>
		public void setPositionOfReplayCamera(bool myTeamScored, int pos) {
			// Restarting the counter here gives the fast catch-up after the jump to the new spot.
			mecburCounter = 0;
			// When myTeamScored is true, the oppKale placements are used; otherwise the myKale
			// ones. A pos outside 0-3 leaves the position unchanged but still restarts the look
			// point below.
			if(myTeamScored) {
				if(pos == 0) {
					this.cameraParentTransform.position = oppKaleReplayCameraPosMiddle.position;
				} else if (pos == 1) {
					this.cameraParentTransform.position = oppKaleReplayCameraPosBackGoal.position;
				}else if (pos == 2) {
					this.cameraParentTransform.position = oppKaleReplayCameraPosLeft.position;
				}else if (pos == 3) {
					this.cameraParentTransform.position = oppKaleReplayCameraPosRight.position;
				}
			} else {
				if(pos == 0) {
					this.cameraParentTransform.position = myKaleReplayCameraPosMiddle.position;
				} else if (pos == 1) {
					this.cameraParentTransform.position = myKaleReplayCameraPosBackGoal.position;
				}else if (pos == 2) {
					this.cameraParentTransform.position = myKaleReplayCameraPosLeft.position;
				}else if (pos == 3) {
					this.cameraParentTransform.position = myKaleReplayCameraPosRight.position;
				}
			}

			lookToTargetForStart();
			
		}

		public bool backCameraEnabled() {
			return false;
		}

		public void lookToTargetForStart() {
			
			// The look point snaps to the target only if one is set. The fast catch-up count
			// restarts either way.
			if(target) {
				previousPosition = target.position;	
			}
			mecburCounter = 0;
						
		}
		
		ECameraControllerType ICameraController.getCameraControllerType() {
			return getCameraControllerType();
		}

	}
}
