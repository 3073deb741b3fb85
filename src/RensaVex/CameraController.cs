/*
 * Shared base for the camera behaviours. It holds the followed target, the parent transform that
 * is actually moved, and a type tag that each subclass sets in its Start.
 */
using UnityEngine;

namespace RensaVex
{

    public abstract class CameraController : MonoBehaviour
    {
        public Transform target;
        public Transform cameraParentTransform;
        public ECameraControllerType cameraControllerType;

        protected CameraController()
        {
        }

        /// <summary>
        /// Exposed through each subclass's explicit ICameraController implementation, so callers
        /// can check which view is active.
        /// </summary>
        public ECameraControllerType getCameraControllerType()
        {
            return cameraControllerType;
        }
    }
}
