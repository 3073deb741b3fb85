/*
 * Keeps a selection ring under the indicated player and points a direction arrow from it toward
 * that player's target position, once per LateUpdate. This runs only after `init` and only while
 * the ring is shown. On a flat field the ring stays at the height of the `ortaNokta` transform.
 * Otherwise downward raycasts on "terrainLayer" seat and tilt both the ring and the arrow on the
 * terrain surface. The arrow renderer and the ring material change only on real transitions and
 * only while the ring is active.
 */
using UnityEngine;

namespace RensaVex{
public class PlayerSelectedIndicator : MonoBehaviour{
	
	public MeshRenderer selectedIndicator;
	public MeshRenderer jalderenDirectionIndicator;

	public Transform jalderenDirectionIndicatorParentTransform;
	public Transform jalderenDirectionIndicatorTransformTakoz;
	public Transform jalderenDirectionIndicatorTransform;

	public Material normalSelectedIndicatorMaterial;
	public Material cathTheBallSelectedIndicatorMaterial;

	public Transform ortaNokta;

	IPlayer playerToIndicate;

	bool isFlatField;

	float floorYposition;

	bool initialized;
	bool isActive;
	bool isDirectionActive;
	bool isToCatchTheBall;

	void Start(){

		// isToCatchTheBall starts true, so the first setSelectedIndicatorMaterial(false) swaps to
		// the normal material.
		initialized = false;
		isActive = false;
		isDirectionActive = false;
		isToCatchTheBall = true;
		
		// Both renderers stay hidden until `showSelectedPlayerIndicator(true)` is called.
		selectedIndicator.enabled = false;
		jalderenDirectionIndicator.enabled = false;
	}

	void LateUpdate(){
		// LateUpdate runs after the player has moved this frame, so the ring follows the final
		// position.
		if(!initialized){
			return;
		}
		if(isActive){
			updateWithPlayerData();
		}
	}

	/// <summary>
	/// Must be called before anything is drawn. The floor height comes from `ortaNokta`. On uneven
	/// ground the first terrain hit replaces it.
	/// </summary>
	public void init(Transform ortaNokta, bool isFlatField){
		this.ortaNokta = ortaNokta;
		this.floorYposition = ortaNokta.transform.position.y;
		this.isFlatField = isFlatField;
		this.initialized = true;
	}

	public void setPlayerToIndicate(IPlayer player){
		this.playerToIndicate = player;
	}

	void updateWithPlayerData(){
		if(playerToIndicate != null){
			// Uses the player's x and z at floor height, so on a flat field the ring stays on the
			// floor when the player rises.
			transform.position = new Vector3(playerToIndicate.getTransform().position.x, floorYposition, playerToIndicate.getTransform().position.z);
			if(!isFlatField){
				RaycastHit hit;
				// The ray starts 100 units above the last floor height and reaches 1000 down. Each
				// hit updates `floorYposition`, so the next frame starts from the new ground.
				if(Physics.Raycast(transform.position+new Vector3(0, 100, 0), -Vector3.up, out hit, 1000, LayerMask.GetMask("terrainLayer"))){
					floorYposition = hit.point.y;
					// The ring is lifted 0.15 units along the surface normal so it sits just above
					// the ground.
					transform.position = hit.point+hit.normal*0.15f;
					// LookAt aims local forward along the normal. Rotating 90 degrees about local
					// x then turns local up onto the normal, so the ring lies flat on the slope.
					transform.LookAt(hit.point+hit.normal*10);
					transform.Rotate(90,0,0);
					setToLookToTargetPos(hit.normal);
				}
			}else{
				setToLookToTargetPos(Vector3.up);
			}
		}
	}
		
	/// <summary>
	/// The parent turns to face the target using the ring's up, which swings its child
	/// `jalderenDirectionIndicatorTransformTakoz` around the ring. The visible arrow is then moved
	/// to that child's position, dropped onto the terrain when the field is not flat. It faces
	/// outward along the line from the parent to itself.
	/// </summary>
	private void setToLookToTargetPos(Vector3 upps){
		Vector3 bakilacakYer = playerToIndicate.getTargetPosition();
		jalderenDirectionIndicatorParentTransform.LookAt(bakilacakYer, transform.up);

		if(!isFlatField){
			RaycastHit hit;
			// This ray starts 500 units above the anchor, higher than the ring's ray, and reaches
			// 1000 down.
			if(Physics.Raycast(jalderenDirectionIndicatorTransformTakoz.position+new Vector3(0, 500, 0), -Vector3.up, out hit, 1000, LayerMask.GetMask("terrainLayer"))){
				jalderenDirectionIndicatorTransform.position = hit.point+hit.normal*0.15f;
				
				Vector3 direction = (jalderenDirectionIndicatorTransform.position - jalderenDirectionIndicatorParentTransform.position).normalized;

				// Looking at a point 3 units further along the pivot-to-arrow direction makes the
				// arrow point away from the ring.
				jalderenDirectionIndicatorTransform.LookAt(jalderenDirectionIndicatorTransform.position + direction * 3);
			}
		}else{
			jalderenDirectionIndicatorTransform.position = jalderenDirectionIndicatorTransformTakoz.position;

			Vector3 direction = (jalderenDirectionIndicatorTransform.position - jalderenDirectionIndicatorParentTransform.position).normalized;

			jalderenDirectionIndicatorTransform.LookAt(jalderenDirectionIndicatorTransform.position + direction * 3);
		}
	}

	/// <summary>
	/// `isActive` gates the LateUpdate tracking and both setters below.
	/// </summary>
	public void showSelectedPlayerIndicator(bool isToShow){
		isActive = isToShow;

		if(selectedIndicator != null){
			selectedIndicator.enabled = isToShow;
		}
	}

	/// <summary>
	/// While the ring is inactive the call is ignored and the stored state is not updated. A hide
	/// request made then leaves the arrow renderer as it was.
	/// </summary>
	public void showDirectionIndicator(bool isDirectionActive){
		if(isActive){
			if(isDirectionActive && !this.isDirectionActive){
				if(jalderenDirectionIndicator != null){
					jalderenDirectionIndicator.enabled = isDirectionActive;
				}
			}else if(!isDirectionActive && this.isDirectionActive){
				if(jalderenDirectionIndicator != null){
					jalderenDirectionIndicator.enabled = isDirectionActive;
				}
			}
			this.isDirectionActive = isDirectionActive;
		}
	}

	/// <summary>
	/// Swaps the material only when the flag changes. Start sets the flag to true, so the first
	/// call with false while active switches to the normal material.
	/// </summary>
	public void setSelectedIndicatorMaterial(bool isToCatchTheBall){
		if(isActive){
			if(isToCatchTheBall && !this.isToCatchTheBall){
				if(selectedIndicator != null){
					selectedIndicator.material = cathTheBallSelectedIndicatorMaterial;
				}
			}else if(!isToCatchTheBall && this.isToCatchTheBall){
				if(selectedIndicator != null){
					selectedIndicator.material = normalSelectedIndicatorMaterial;
				}
			}
			this.isToCatchTheBall = isToCatchTheBall;
		}
	}

}
}
