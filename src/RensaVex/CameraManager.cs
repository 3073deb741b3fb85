/*
 * Runs whichever camera controller is active, once per LateUpdate. Start puts smooth follow, side
 * view and replay into slots 0, 1 and 2. cameraIndex picks the slot, and previousCameraIndex
 * remembers where to return after a replay. Every switch refreshes the rear camera, which is shown
 * only if the global rear-view setting is on and the active controller's backCameraEnabled returns
 * true. Start must run before any switch is called, because the array is built there.
 */
using UnityEngine;

namespace RensaVex {
	public class CameraManager : MonoBehaviour {		
		
		private int cameraIndex;
		private int previousCameraIndex;
		
		private ICameraController[] cameraContollers;
		
		public CameraForwardAngleRotater cameraForwardAngleRotater;
		public CameraControllerSmoothFollow cameraControllerSmoothFollow;

		public Camera backCamera; 
		public Camera mainCamera;
		
		void Start () {
			// The main camera is switched off here and turned on only by changeCamera(int).
			mainCamera.enabled = false;
			previousCameraIndex = cameraIndex;
			cameraContollers = new ICameraController[3];
			cameraContollers[0] = GetComponent<CameraControllerSmoothFollow>();
			cameraContollers[1] = GetComponent<CameraControllerSideView>();
			cameraContollers[2] = GetComponent<CameraControllerReplay>();


			setBackCameraVisibilityWithCameraType();
		}
				
		void LateUpdate () {
			cameraContollers[cameraIndex].updateCamPos();
		}
		
		public void setTargetOfCameraControllers(Transform target) {
			// Only the follow controller receives the new target, and only while it is active; the
			// other slots keep their old target.
			if(cameraIndex == 0) {
				cameraContollers[0].setTarget(target);
			}
		}

		public void changeCamera() {

			// Cycles through slots 0 and 1 only: from 1 it wraps to 0, so this never enters
			// replay.
			cameraIndex ++;
			if(cameraIndex >= 2) {
				cameraIndex = 0;
			}

			// Updating previousCameraIndex as well means a later changeToPreviousCamera stays on
			// this view.
			previousCameraIndex = cameraIndex;
			setBackCameraVisibilityWithCameraType();
		}

		public void changeCamera(int index) {
			
			mainCamera.enabled = false;
			cameraIndex = index;
			previousCameraIndex = cameraIndex;
			setBackCameraVisibilityWithCameraType();
			
			// The main camera stays off while the chosen controller snaps to its target, then
			// turns back on.
			cameraContollers[cameraIndex].resetForRestart();
			
			mainCamera.enabled = true;
		}
		
		public void changeToReplayCamera() {
			
			// Remembers the live view so that changeToPreviousCamera can return to it after the
			// replay.
			previousCameraIndex = cameraIndex;
			
			cameraIndex = 2;
			
			// Fetched by component rather than through slot 2 because lookToTargetForStart is not
			// part of ICameraController.
			this.GetComponent<CameraControllerReplay>().lookToTargetForStart();
			
			//Back Camera
			setBackCameraVisibilityWithCameraType();
		}

		public void setBackCameraVisibilityWithCameraType() {

			if(RensaVexGameGlobals.getInstance().isRearViewEnabled) {
				backCamera.enabled = cameraContollers[cameraIndex].backCameraEnabled();
			} else {
				backCamera.enabled = false;
			}
		}


		public void changeToPreviousCamera() {
			cameraIndex = previousCameraIndex;
			setBackCameraVisibilityWithCameraType();
		}

		public ICameraController getActiveICameraController() {
			return cameraContollers[cameraIndex];
		}
		
		public void setReplayCameraTarget(Transform replayCameraTarget) {
			cameraContollers[2].setTarget(replayCameraTarget);
			this.GetComponent<CameraControllerReplay>().lookToTargetForStart();
		}
		
		public void setPositionOfReplayCamera(bool myTeamScored, int pos) {
			this.GetComponent<CameraControllerReplay>().setPositionOfReplayCamera(myTeamScored, pos);
		}
		
		//GameCenterden stad seçince kamera mesafesi al
		public void changeSmootFollowCameraDistance(float distance) {
			
			//Camera Distance Range => 7 - 22
			distance = Mathf.Clamp(distance, 7, 22);
			
			// height = distance * 4/9. Examples: 9 gives 4, the clamped minimum of 7 gives about
			// 3.11, and the maximum of 22 gives about 9.78.
			float deltaCoeff = 4.0f/9.0f;
			float height = distance * deltaCoeff;
			
			GetComponent<CameraControllerSmoothFollow>().distance = distance;
			GetComponent<CameraControllerSmoothFollow>().height = height;
			

		}
	}
}
