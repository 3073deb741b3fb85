using UnityEngine;

namespace RensaVex{
	/// <summary>
	/// One of the match cameras that CameraManager switches between.
	/// </summary>
	public interface ICameraController{
		void updateCamPos();
		void setTarget(Transform target);
		void resetForRestart();
		bool backCameraEnabled();
		ECameraControllerType getCameraControllerType();
	}
}
