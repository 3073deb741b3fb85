/*
 * Side-on camera that tracks the target across the field at a fixed height, within edge limits.
 * initialize takes a z offset from ortaNokta to sideViewCameraPos, takes x limits from the two X
 * edges and takes z limits from the two Z edges. When gameRound is 2, those z limits are mirrored
 * about ortaNokta. Both sideView and reset rebuild the limits whenever the global round changes,
 * so the camera moves to the other side between rounds. Each frame, the camera eases toward the
 * clamped target position and looks back across z at ortaNokta's height.
 */
using UnityEngine;

namespace RensaVex {
	public class CameraControllerSideView:CameraController, ICameraController {
		
		public void updateCamPos() {
			
			// The first call after the level loads only initializes; tracking begins on the next
			// call.
			if(!initialized) {
				if(RensaVexGameGlobals.getInstance().levelLoaded) {
					initialize();
				}
				return;
			}
			sideView();
		}
		
		public Transform sideViewCameraPos;
		/// <summary>
		/// The reference point for zDelta, the mirror point in round 2, and the height the camera
		/// looks at.
		/// </summary>
		public Transform ortaNokta;
		public Transform cameraEdgeX1;
		public Transform cameraEdgeX2;
		public Transform cameraEdgeZ1;
		public Transform cameraEdgeZ2;


		private float zDelta;
		private float zEdge1;
		private float zEdge2;
		private float xEdge1;
		private float xEdge2;

		private bool initialized;

		private float xLerpSpeed;

		private float myOffenceCoefficient;

		/// <summary>
		/// The round the current limits were built for. Each reset and sideView compares it with
		/// the global round, and a mismatch rebuilds the limits.
		/// </summary>
		private int gameRound;

		void Start () {
			initialized = false;
			cameraControllerType = ECameraControllerType.SIDE_VIEW;
			xLerpSpeed = 0.09f;

			if(RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 1) {
				xLerpSpeed = 0.08f;
			} else if (RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 2) {
				xLerpSpeed = 0.10f;
			} else if (RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 3) {
				xLerpSpeed = 0.15f;
			}
		}

		void initialize() {

			// Example: ortaNokta at z 0 and sideViewCameraPos at z -20 give a zDelta of 20.
			this.zDelta = this.ortaNokta.position.z - this.sideViewCameraPos.position.z;
			
			//Roundlara göre yanal pozisyonlarını düzenliyorum



			if(gameRound == 2) {
				// Round 2 reflects the Z edges through ortaNokta and shifts them by -zDelta. With
				// ortaNokta at 0, cameraEdgeZ2 at 5 and zDelta 20, zEdge2 = 0 + (0 - 5) - 20 =
				// -25. The other rounds shift the unreflected edges by +zDelta.
				zEdge2 = ortaNokta.position.z + (ortaNokta.position.z - cameraEdgeZ2.position.z) - zDelta;
				zEdge1 = ortaNokta.position.z + (ortaNokta.position.z - cameraEdgeZ1.position.z) - zDelta;
			} else {
				zEdge1 = cameraEdgeZ2.position.z + zDelta;
				zEdge2 = cameraEdgeZ1.position.z + zDelta;
			}


			xEdge1 = cameraEdgeX1.position.x;
			xEdge2 = cameraEdgeX2.position.x;

			xLerpSpeed = 0.09f;

			if(RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 1) {
				xLerpSpeed = 0.06f;
			} else if (RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 2) {
				xLerpSpeed = 0.07f;
			} else if (RensaVexGameGlobals.getInstance().selectedField.fieldSizeForCamera == 3) {
				xLerpSpeed = 0.08f;
			}

			initialized = true;

		}
		
		private void sideView() {
			
			if(!target) return;
			
			
			
			float newZ = 0.0f;
			float newX = 0.0f;
			float tmpZDelta = -zDelta;
			
			// Checked on every frame so that a round change re-runs initialize before the new
			// position is computed.
			if(gameRound != RensaVexGameGlobals.getInstance().gameRound) {
				gameRound = RensaVexGameGlobals.getInstance().gameRound;
				initialize();
			}
			

			
			// Outside round 2, tmpZDelta is -zDelta, which puts the camera on the +z side of the
			// target. Round 2 uses +zDelta and puts it on the -z side.
			if(gameRound == 2) {
				tmpZDelta = zDelta;
			}

			
			// Example: with zDelta 20, target z 3 and round 1, the goal z is 23 before clamping.
			// Each call moves a fixed 9% of the remaining gap; this is not scaled by deltaTime.
			newZ = Mathf.Lerp(cameraParentTransform.position.z, Mathf.Clamp((target.position.z - tmpZDelta), zEdge1, zEdge2), 0.09f);
			newX = Mathf.Lerp(cameraParentTransform.position.x, Mathf.Clamp(target.position.x, xEdge1, xEdge2), xLerpSpeed);
			
			
			cameraParentTransform.position = new Vector3(newX, sideViewCameraPos.position.y, newZ); 
			// The look point has the same x and sits tmpZDelta away in z, so the view stays aimed
			// straight along z and tilts down to ortaNokta's height.
			cameraParentTransform.LookAt(new Vector3(newX, ortaNokta.position.y, newZ + tmpZDelta));
		}
		
		public void reset() {
			
			float newZ = 0.0f;
			float newX = 0.0f;
			float tmpZDelta = -zDelta;
			
			if(gameRound != RensaVexGameGlobals.getInstance().gameRound) {
				gameRound = RensaVexGameGlobals.getInstance().gameRound;
				initialize();
			}

			if(RensaVexGameGlobals.getInstance().gameRound == 2) {
				tmpZDelta = zDelta;
			}
			
			// Uses the same placement as sideView but without easing or x clamping, so the camera
			// jumps straight to the target.
			newZ = Mathf.Clamp((target.position.z - tmpZDelta), zEdge1, zEdge2);
			newX = target.position.x;
			
			cameraParentTransform.position = new Vector3(newX, sideViewCameraPos.position.y, newZ); 
			cameraParentTransform.LookAt(new Vector3(newX, ortaNokta.position.y, newZ + tmpZDelta));
		}
		
		public void resetForRestart() {
			this.reset();
		}
		
		public void setTarget(Transform target) {
			this.target = target;
			// Resetting here puts the camera on the new target immediately instead of easing in
			// from the old spot.
			this.reset();
		}

		public bool backCameraEnabled() {
			return false;
		}

		ECameraControllerType ICameraController.getCameraControllerType() {
			return getCameraControllerType();
		}

	}
}
