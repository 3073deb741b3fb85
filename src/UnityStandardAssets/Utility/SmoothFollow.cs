using UnityEngine;
 
namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Keeps the camera behind the target's yaw at a fixed distance, damps the height, then aims at
	/// the target.
	/// </summary>
	public class SmoothFollow : MonoBehaviour {
	
	    [SerializeField] private Transform target;
	    /// <summary>
	    /// Each frame moves this fraction per second of the remaining gap. For example, 2 at 60 fps
	    /// covers about 3.3% of the angle per frame. At 0 the camera never turns.
	    /// </summary>
	    [SerializeField] private float rotationDamping;
	    [SerializeField] private float heightDamping;
	    [SerializeField] private float distance = 10.0f;
	    [SerializeField] private float height = 5.0f;
	
	    // Use this for initialization
	    void Start () { }
	
	    // Update is called once per frame
	    void LateUpdate ()
	    {
	        // Without a target, the camera keeps its last pose.
	        if (!target)
	            return;
	 
	        // Calculate the current rotation angles
	        float wantedRotationAngle = target.eulerAngles.y;
	        // Only height and yaw are damped, so the x-z position tracks the target at once.
	        float wantedHeight = target.position.y + height;
	 
	        float currentRotationAngle = transform.eulerAngles.y;
	        float currentHeight = transform.position.y;
	 
	        // Damp the rotation around the y-axis
	        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	 
	        // Damp the height
	        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	 
	        // Convert the angle into a rotation
	        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);           
	 
	        // Set the position of the camera on the x-z plane to:
	        // distance meters behind the target
	        transform.position = target.position;
	        // This places the camera distance units behind along the damped yaw. For example, yaw
	        // 90 and distance 10 give 10 units along -x from the target.
	        transform.position -= currentRotation * Vector3.forward * distance;
	 
	        // Set the height of the camera
	        transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
	 
	        // Always look at the target
	        transform.LookAt(target);

	    }
	}

}
