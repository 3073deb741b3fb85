/*
 * Drives the match ball: once initializeBall has run, each physics step repels it from nearby
 * corners, resets it after more than 3 seconds outside the field bounds, and pulls it down when
 * high or just shot. A player takes the ball through connectBallToRigidBody, which turns it into a
 * kinematic trigger parented under the player's target transform and flags that player's ball
 * magnet; the release methods undo this. floorYposition is shared state: initializeBall seeds it
 * from floor, and on non-flat fields the shadow raycast in LateUpdate rewrites it, which moves the
 * height and bounds checks.
 */
using UnityEngine;

namespace RensaVex{
	public class Ball : MonoBehaviour {
		
		private Vector3 startPosition;
		private Quaternion startRotation;
		private Rigidbody rigidBody;
		public bool isBallInAssitedState;
		
		public Transform floor;
		private float floorYposition;
		public Transform[] corners;
		
		private bool initialized = false;
		
		private SphereCollider sphereCollider;
		private bool ballIsConnected = false;
		private float ballReleasedTime = 0;
		
		public float ballRadius = 2.5f;
		private IPlayer previousPlayerHasTheBall;
		
		public bool ballIsGoal = false;
		
		public enum GroundMaterial { Asphalt, Grass, Ice, Sand}

        float firstTimeBallIsOut;
        bool ballIsOut = false;

		float shootedTime;
		float heightDamp;
		bool ballIsInShootState;

        // Use this for initialization
        void Start () {
			startPosition = transform.position;
			startRotation = transform.rotation;
			
			rigidBody = this.GetComponent<Rigidbody> ();
			sphereCollider = this.GetComponent<SphereCollider> ();
		}
		
		/// <summary>
		/// floor must be assigned before this call because its y is copied here.
		/// </summary>
		public void initializeBall(Vector3 startPosition){
			this.startPosition = startPosition;
			floorYposition = floor.position.y;
			initialized = true;
		}

		public PhysicMaterial ballAsphaltPhysicMaterial;
		public PhysicMaterial ballGrassPhysicMaterial;
		public PhysicMaterial ballIcePhysicMaterial;
		public PhysicMaterial ballSandPhysicMaterial;
		int physicsMat;
		bool isFlatField;

		/// <summary>
		/// Codes 1 to 4 choose asphalt, grass, ice or sand; any other code keeps the current
		/// collider material but is still stored. Code 4 also switches on the sand damping in
		/// controlBallHeight and OnCollisionEnter.
		/// </summary>
		public void setPhysicsMaterial(int physicsMat, bool isFlatField){
			this.physicsMat = physicsMat;
			if (physicsMat == 1) {
				sphereCollider.material = ballAsphaltPhysicMaterial;
			} else if (physicsMat == 2) {
				sphereCollider.material = ballGrassPhysicMaterial;
			} else if (physicsMat == 3) {
				sphereCollider.material = ballIcePhysicMaterial;
			} else if (physicsMat == 4) {
				sphereCollider.material = ballSandPhysicMaterial;
			}
			this.isFlatField = isFlatField;
		}
		
		/// <summary>
		/// Going through releaseBallFromRigidBody first detaches the ball and restores normal
		/// physics before velocities are zeroed; it also stamps the release time, so nobody can
		/// take the ball for half a second after a reset.
		/// </summary>
		public void resetBall(){
			releaseBallFromRigidBody ();
			rigidBody.velocity = Vector3.zero;
			rigidBody.angularVelocity = Vector3.zero;
			transform.position = startPosition;
			transform.rotation = startRotation;
			ballIsGoal = false;
            ballIsInShootState = false;
        }
		
		public Rigidbody getRigidBody(){
			return rigidBody;
		}
		
		// Update is called once per frame
		void Update () {
			
			if (!initialized) {
				return;
			}
			
			// While held, the ball is a child of the player's target transform; zeroing its local
			// position each frame keeps it pinned there.
			if (ballIsConnected) {
				transform.localPosition = Vector3.zero;
			}
		}

		void LateUpdate(){
			if (!initialized) {
				return;
			}
			// Running in LateUpdate places the shadow after this frame's movement has been
			// applied.
			setShadowPositionAndRotation();
		}
		
		void FixedUpdate(){
			
			if (!initialized) {
				return;
			}
			
			// isBallInsideTheField may call resetBall, so controlBallHeight then works from the
			// reset position and the cleared shot state.
			applyCornerForce ();
			isBallInsideTheField ();
			controlBallHeight ();
		}
		
		void applyCornerForce(){
			foreach (Transform corner in corners) {
				if(Vector3.Distance(transform.position, corner.position) < 15f){
					Vector3 gravityDirection = (transform.position - corner.position).normalized;
					rigidBody.AddForce (gravityDirection * 100);
				}
			}
		}
		
		public bool controlBallPointIsInsideField(Vector3 point){
			// The floor test uses ballRadius - 0.3; with radius 2.5 and the floor at y 0, the
			// centre must be above y 2.2.
			if (point.y - (ballRadius-0.3)  <= floorYposition) {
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

		/// <summary>
		/// Above 15 units over the floor, and unless already falling faster than 0.5, a downward
		/// force of 200 * max(1, diff / 5) applies. At height 25, diff 10 gives 400; at height 18,
		/// diff 3 gives 200.
		/// </summary>
		void controlBallHeight(){
			float distance = Mathf.Abs (transform.position.y - floorYposition);
			float diff = distance - 15;
			if (diff > 0) {
				if(rigidBody.velocity.y > -0.5f){
					rigidBody.AddForce (Vector3.down * 200 * Mathf.Max(1,diff/5));
				}
			}

			// From 0.2 to 2 seconds after ballShooted, an extra downward force of 80 applies
			// whenever the ball is more than 6 units from the floor; past 2 seconds the shot state
			// ends.
			if (ballIsInShootState) {
				float shootedTimeDif = Time.time - shootedTime;
				if (shootedTimeDif > 0.2f && shootedTimeDif < 2.0f) {
					if (Mathf.Abs (transform.position.y - floorYposition) > 6) {
						rigidBody.AddForce (Vector3.down * 80);
					}
				}
				if(shootedTimeDif > 2.0f){
					ballIsInShootState = false;
				}
			}

			// On sand, velocity loses 2% each physics step while within 1.3 radii of the floor,
			// 3.25 units for radius 2.5.
			if (physicsMat == 4) {
				if(Mathf.Abs (transform.position.y - floorYposition) < ballRadius*1.3f){
					rigidBody.velocity *= 0.98f;
				}
			}

		}

		/// <summary>
		/// Opens the 2-second shot window that controlBallHeight reads.
		/// </summary>
		public void ballShooted(float heightDamp){
			ballIsInShootState = true;
			shootedTime = Time.time;
			this.heightDamp = heightDamp;
		}

		
		
		/// <summary>
		/// The first step outside stamps firstTimeBallIsOut, and a reset follows after more than 3
		/// unbroken seconds out. Any step inside, or any step after a goal, clears ballIsOut so the
		/// timer starts afresh.
		/// </summary>
		void isBallInsideTheField(){

            if (!ballIsGoal && !controlBallPointIsInsideField(transform.position)) { 
                if (!ballIsOut) {
                    firstTimeBallIsOut = Time.time;
                    ballIsOut = true;
                }

                if (Time.time - firstTimeBallIsOut > 3) {
                    resetBall();
                }
			}
            else {
                ballIsOut = false;
            }
        }
		
		public bool controlIfPositionIsInTheField(Vector3 position){
			
			return true;
		}

		public void applyForceToBall(Vector3 forceDirection, IPlayer playerApplyingForce, float force){
			// A held ball is only released by this call, which starts the cooldown; the force is
			// not applied.
			if (ballIsConnected ){
				releaseBallFromRigidBody();
				return;
			}
			rigidBody.AddForce (forceDirection *force);
		}

		/// <summary>
		/// Returns true only when the ball is newly attached; a call while held releases it and
		/// returns false.
		/// </summary>
		public bool connectBallToRigidBody(IPlayer playerToConnect){
			if (ballIsConnected) {
				releaseBallFromRigidBody ();
				return false;
			}
			
			if (Time.time - ballReleasedTime < 0.5) {
				return false;
			}
        
			ballIsConnected = true;
			
			rigidBody.velocity = Vector3.zero;
			rigidBody.angularVelocity = Vector3.zero;
			// As a kinematic trigger without gravity, physics no longer moves the ball and its
			// contacts arrive through OnTriggerEnter.
			sphereCollider.isTrigger = true;
			rigidBody.isKinematic = true;
			rigidBody.useGravity = false;
			playerToConnect.getBallMagnet().setIsBallMine(true);

			transform.parent = playerToConnect.getTargetChaserTargetTransform();
			transform.localPosition = Vector3.zero;

			// Remembered so the release methods can clear this player's magnet flag.
			previousPlayerHasTheBall = playerToConnect;
			return true;
		}

		public void releaseBallFromRigidBody(){

			// Stamping the time here starts the 0.5-second cooldown that connectBallToRigidBody
			// checks.
			ballReleasedTime = Time.time;
			releaseBallFromRigidBodyWithoutReleaseTime();
		}
		
		public void releaseBallFromRigidBodyWithoutReleaseTime(){
			// previousPlayerHasTheBall is not cleared, so each later release sets the same
			// magnet's flag to false again.
			if(previousPlayerHasTheBall != null){
				previousPlayerHasTheBall.getBallMagnet().setIsBallMine(false);
			}
		
			ballIsConnected = false;
			transform.parent = null;
			sphereCollider.isTrigger = false;
			rigidBody.isKinematic = false;
			rigidBody.useGravity = true;
			
		}

		public void ballIsGoaled(){
			ballIsGoal = true;
		}
		/// <summary>
		/// After a goal every collision cuts speed to 20%; otherwise only a collider named "Field"
		/// on sand halves it.
		/// </summary>
		void OnCollisionEnter(Collision collision){
			if (ballIsGoal) {
				rigidBody.velocity *=0.2f;
			} else {
				if(collision.collider.name == "Field"){
					if(physicsMat == 4){
						rigidBody.velocity *=0.5f;
					}
				}
			}
		}

		/// <summary>
		/// Fires when either collider is a trigger; while held, the ball's own collider is one, so
		/// touching anything not named "Field" knocks it free.
		/// </summary>
		void OnTriggerEnter(Collider other){
			if (other.gameObject.name != "Field") {
				releaseBallFromRigidBody ();
			}
		}

		public Transform ballShadow;
		/// <summary>
		/// On a flat field the shadow sits 0.1 above the stored floor height. Otherwise a ray cast
		/// down from 100 units above the ball, up to 1000 units long, on "terrainLayer" sets
		/// floorYposition from the hit and places the shadow 0.2 along the surface normal. It faces
		/// the shadow along the normal and then turns it 90 degrees about its local x axis. With no
		/// hit, both the shadow and floorYposition keep their last values.
		/// </summary>
		void setShadowPositionAndRotation(){
			if (isFlatField) {
				
				Vector3 lastPosition = ballShadow.transform.position;
				
				ballShadow.transform.position = new Vector3 (transform.position.x, floorYposition + 0.1f, transform.position.z);
			} else {
				Ray raycast = new Ray (transform.position + new Vector3 (0, 100, 0), Vector3.down);
				RaycastHit hit;
				if (Physics.Raycast (raycast, out hit, 1000, LayerMask.GetMask ("terrainLayer"))) {
					floorYposition = hit.point.y;
					ballShadow.transform.position = hit.point + hit.normal * 0.2f;
					ballShadow.transform.LookAt (hit.point + hit.normal * 10);
					ballShadow.transform.Rotate (90, 0, 0);
				}
			}
		}
	}
}
