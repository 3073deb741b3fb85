/*
 * Chase camera that trails the target from behind at a set distance and height, plus a small
 * rear-facing camera. After the level loads, each updateCamPos eases the parent's yaw toward the
 * target's yaw and its height toward the target's height plus height. It then places the parent
 * distance units behind along that yaw, aims a little above the target, and repositions the rear
 * camera. reset does the same placement with no easing, and setTarget calls it so a new target is
 * framed at once.
 */
using UnityEngine;

namespace RensaVex {
	public class CameraControllerSmoothFollow:CameraController, ICameraController {
		public float distance = 10.0f;
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;
		public float extraHeight = 2.0f;

		public Camera backCamera;


		private bool initialized;

		void Start () {
			initialized = false;
			cameraControllerType = ECameraControllerType.SMOOTH_FOLLOW;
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
			outside();
			setBackCameraPos();
		}
		
		void outside() {
			
			if(!target) return;
			
			
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			
			float currentRotationAngle = cameraParentTransform.eulerAngles.y;
			float currentHeight = cameraParentTransform.position.y;
			
			float delta = Time.deltaTime;
			
			// The damping is a rate times deltaTime. With rotationDamping 3 at 60 fps, about 5% of
			// the yaw gap closes each frame. LerpAngle turns the short way across the 0/360 wrap.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * delta);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * delta);
			
			
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			cameraParentTransform.position = target.position;
			// Only the yaw is used, so the target's pitch and roll never tilt the offset. Example:
			// yaw 90 and distance 10 put the camera 10 units toward -x from the target.
			cameraParentTransform.position -= currentRotation * Vector3.forward * distance * 1;
			//
			// Set the height of the camera
			cameraParentTransform.position = new Vector3(cameraParentTransform.position.x, currentHeight, cameraParentTransform.position.z); 
			// Aiming extraHeight above the target keeps the car below the screen centre.
			cameraParentTransform.LookAt(target.position + new Vector3(0, extraHeight,0));
		}
		
		public void resetForRestart() {
			this.reset();		
		}
		
		public void reset() {
			
			if(!target) return;
			
			
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, wantedRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			cameraParentTransform.position = target.position;
			cameraParentTransform.position -= currentRotation * Vector3.forward * distance * 1;

			cameraParentTransform.position = new Vector3(cameraParentTransform.position.x, wantedHeight, cameraParentTransform.position.z); 
			// reset aims at the target itself rather than the raised point, so the first eased
			// frame tilts slightly.
			cameraParentTransform.LookAt(target);
		}
		
		public void setTarget(Transform target) {
			this.target = target;
			this.reset();
		}
		
		// -------- BACK CAMERA BEGINS --------- //
		
		private void setBackCameraPos() {
			if(!target) {
				return;
			}
			
			Vector3 back =  target.transform.forward * -1;
			Vector3 up =  target.transform.up;
			
			// The rear camera sits 1 unit behind and 2 units up along the car's own axes. It looks
			// at a point 15 units behind the car, giving a rear view that follows pitch and roll.
			backCamera.transform.position = target.transform.position + back + (up*2);
			backCamera.transform.LookAt(target.transform.position - target.transform.forward * 15);
		}


		/// <summary>
		/// Lets CameraManager show the rear camera with this view when rear view is enabled
		/// globally.
		/// </summary>
		public bool backCameraEnabled() {
			return true;
		}
		// -------- BACK CAMERA ENDS --------- //

		ECameraControllerType ICameraController.getCameraControllerType() {
			return getCameraControllerType();
		}

	}

}
