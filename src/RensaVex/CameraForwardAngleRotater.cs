/*
 * Rolls this transform around its local z axis from device tilt while active, easing toward
 * -acceleration.x * 75 degrees. Deactivating snaps the roll back to zero.
 */
using UnityEngine;

namespace RensaVex {
	public class CameraForwardAngleRotater : MonoBehaviour{
		
		private float angleDelta;
		private float inputY;
		
		private bool outsideYanCam;
		
		private bool isActive;
		
		void Start() {
			this.isActive = false;
		}
		
		void LateUpdate() {
			
			if (!isActive)
				return;
			
			inputY = (-Input.acceleration.x * 75);
			
			if(inputY > angleDelta) {
				// Both branches move angleDelta by 2.5 * deltaTime of the gap. Example: tilt x =
				// -0.2 gives a 15° target, and at 60 fps a 15° gap closes about 0.6° that frame.
				angleDelta += 2.5f * Time.deltaTime * (inputY - angleDelta);
			} else{
				angleDelta -= 2.5f * Time.deltaTime * (angleDelta - inputY);
			}
			
			transform.localRotation = Quaternion.Euler (0, 0, angleDelta);
		}
		
		
		public void SetActive(bool isActive) {
			
			// The roll is cleared only on a change from active to inactive, so a later activation
			// eases in from zero.
			if(this.isActive == true && isActive == false) {
				//Clear
				transform.localRotation = Quaternion.Euler (0, 0, 0);
			} 
			
			this.isActive = isActive;
		}
	}
}
