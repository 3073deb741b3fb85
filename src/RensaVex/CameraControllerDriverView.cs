/*
 * First-person camera that places the camera parent at a car's front pivot every update. It stays
 * idle until the global level-loaded flag is set. After that, each updateCamPos copies the
 * target's rotation and offsets the target's position by the pivot's local position, rotated with
 * the car. setTarget has to run first so that driverFrontPivot is found under the new car.
 */
using UnityEngine;

namespace RensaVex {

	public class CameraControllerDriverView:CameraController, ICameraController {
		
		private bool initialized;
		
		public Transform driverFrontPivot;
		
		void Start () {
			initialized = false;
			cameraControllerType = ECameraControllerType.DRIVER_VIEW;
		}
		
		void initialize() {
			
			initialized = true;
		}
		
		
		
		public void updateCamPos() {
			
			// On the first call after the level loads, this only marks the controller initialized
			// and returns, so positioning starts on the following call.
			if(!initialized) {
				if(RensaVexGameGlobals.getInstance().levelLoaded) {
					initialize();
				}
				return;
			}
			inside();
		}

		public void reset() {

		}

		public void resetForRestart() {

		}


		void inside() {
			
			if(!target) return;
			
			// The pivot's local offset turns with the car.
			cameraParentTransform.position = target.position + target.rotation * driverFrontPivot.localPosition;
			cameraParentTransform.rotation =  target.rotation;
		}

		public void setTarget(Transform target) {
			this.target = target;
			// If the new target has no DriverViewFrontPivot child, the previous pivot is kept.
			if(target.GetComponentInChildren<DriverViewFrontPivot>() != null) {
				driverFrontPivot = target.GetComponentInChildren<DriverViewFrontPivot>().transform;	
			}
			
		}

		public bool backCameraEnabled() {
			return true;
		}

		ECameraControllerType ICameraController.getCameraControllerType() {
			return getCameraControllerType();
		}

	}
}
