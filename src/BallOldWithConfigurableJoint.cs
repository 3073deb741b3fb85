/*
 * Keeps a physics ball in play and lets another rigidbody hold it through a ConfigurableJoint.
 * Start caches the spawn pose, Rigidbody and joint, so resetBall and the connect and release
 * methods need Start to have run first. Once initializeBall is called, each physics step pushes
 * the ball away from any corner within 15 units. Connecting is refused for half a second after a
 * timed release, and refused when the target position fails a bounds check against the floor and
 * the first three corners.
 */
using UnityEngine;

public class BallOldWithConfigurableJoint : MonoBehaviour {

	private Vector3 startPosition;
	private Quaternion startRotation;
	private Rigidbody rigidBody;

	public bool isBallInAssitedState = false;
	
	public Transform floor;
	public Transform[] corners;

	private bool initialized = false;

	private ConfigurableJoint configurableJoint;
	
	private bool ballIsConnected = false;
	private float ballReleasedTime = 0;
	
	public float ballRadius = 2.5f;
	
	// Use this for initialization
	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
		
		rigidBody = this.GetComponent<Rigidbody> ();
		configurableJoint = this.GetComponent<ConfigurableJoint> ();
	}

	/// <summary>
	/// Replaces the spawn position recorded in Start; FixedUpdate returns early until this has been
	/// called, so no corner force is applied before it.
	/// </summary>
	public void initializeBall(Vector3 startPosition){
		this.startPosition = startPosition;
		initialized = true;
	}

	public void resetBall(){
		releaseBallFromRigidBody ();
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
	
	public Rigidbody getRigidBody(){
		return rigidBody;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){


		if (!initialized) {
			return;
		}

		applyCornerForce ();
	}

	/// <summary>
	/// Each corner closer than 15 units adds a fixed force of 100 along the line from that corner
	/// to the ball, so near two corners the pushes add up.
	/// </summary>
	void applyCornerForce(){
		foreach (Transform corner in corners) {
			if(Vector3.Distance(transform.position, corner.position) < 15f){
				Vector3 gravityDirection = (transform.position - corner.position).normalized;
				rigidBody.AddForce (gravityDirection * 100);
			}
		}
	}
	
	/// <summary>
	/// The x and z tests read corners 0, 1 and 2, so corners needs at least three entries. Example
	/// for the floor test: with ballRadius 2.5 and the floor at y 0, a point at y 0.4 gives 0.4 -
	/// 2.5 + 2 = -0.1, so it returns false.
	/// </summary>
	bool controlPointIsInsideField(Vector3 point){

		if (point.y - ballRadius + 2f <= floor.position.y) {
			return false;
		}
		
		if (point.z - ballRadius <= corners [0].position.z) {
			return false;
		}
		
		if (point.z - ballRadius >= corners [1].position.z) {
			return false;
		}
		
		if (point.x - ballRadius >= corners [0].position.x) {
			return false;
		}
		
		if (point.x - ballRadius <= corners [2].position.x) {
			return false;
		}
		return true;
	}
	
	void isBallInsideTheField(){
		if (transform.position.y < floor.position.y - 5) {
			resetBall();
		}
	}
	
	public bool controlIfPositionIsInTheField(Vector3 position){
		
		return true;
	}

	/// <summary>
	/// A call while connected toggles the ball off: it releases and returns without reconnecting.
	/// Example of the cooldown: released at 10.0 s, a call at 10.3 s is ignored and a call at 10.6
	/// s goes on to the bounds check.
	/// </summary>
	public void connectBallToRigidBody(Rigidbody rigidBody){
		if (ballIsConnected 
		    ){
			releaseBallFromRigidBody();
			return;
		}

		if (Time.time - ballReleasedTime < 0.5) {
			return;
		}

		if (!controlPointIsInsideField (rigidBody.position)) {
			return;
		}
		ballIsConnected = true;
		
		transform.position = rigidBody.position;

		// With x and z locked and y limited, the ball follows the connected body horizontally
		// while its height can move within the joint's configured limit.
		configurableJoint.connectedBody = rigidBody;
		configurableJoint.xMotion = ConfigurableJointMotion.Locked;
		configurableJoint.zMotion = ConfigurableJointMotion.Locked;
		configurableJoint.yMotion = ConfigurableJointMotion.Limited;

	}

	public void releaseBallFromRigidBody(){
		ballIsConnected = false;
		ballReleasedTime = Time.time;
		
		configurableJoint.connectedBody = null;
		configurableJoint.xMotion = ConfigurableJointMotion.Free;
		configurableJoint.yMotion = ConfigurableJointMotion.Free;
		configurableJoint.zMotion = ConfigurableJointMotion.Free;
	}

	/// <summary>
	/// Frees the joint like releaseBallFromRigidBody but leaves ballReleasedTime alone, so the
	/// half-second cooldown is not restarted and connectBallToRigidBody can reattach at once.
	/// </summary>
	public void releaseBallFromRigidBodyWithoutReleaseTime(){
		ballIsConnected = false;
		
		configurableJoint.connectedBody = null;
		configurableJoint.xMotion = ConfigurableJointMotion.Free;
		configurableJoint.yMotion = ConfigurableJointMotion.Free;
		configurableJoint.zMotion = ConfigurableJointMotion.Free;

	}

}
