/*
 * On each collision, ignores ball contacts and applies an explosion force to the car at the first
 * contact point for any non-field collider. The force is heavier for colliders named "KENARCOL".
 * Nitro stops on hard hits against "KENARCOL" or "Field" colliders. When the selected player of
 * the team with `isMyTeam` set hits an opponent's collider near its front, the team gains crash
 * score that grows with impact speed. Colliders are classified by case-sensitive substrings of
 * their names.
 */
using UnityEngine;
using System.Linq;
using System;
using RensaVex;
using UnityEngine.UI;

namespace RensaVex{
public class RealisticCarControllerV2CollisionController : MonoBehaviour {

	RCCCarControllerV2 carController;
	RealisticCarControllerV2Player player;
	public AudioClip vechileImpact1;
	public AudioClip vechileImpact2;
	public AudioClip vechileImpact3;
	public AudioClip vechileImpact4;
	public AudioClip kickImpact1;
	public AudioClip kickImpact2;
	public AudioClip kickImpact3;
	public AudioClip kickImpact4;

	// Use this for initialization
	void Start () {
		carController = GetComponent<RCCCarControllerV2>();
		player = GetComponent<RealisticCarControllerV2Player>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision collision){

		if(collision.collider.name.Contains("ball")){
			return;
		}
		if(!collision.collider.name.Contains("Field")){
			if(collision.contacts.Length > 0){
				float impactForce = 40000;
				// Nitro stops above a relative speed of 10. The push rises from 40000 to 250000,
				// and either force falls off over a radius of 40.
				if(collision.collider.name.Contains("KENARCOL")){
					if(collision.relativeVelocity.magnitude > 10){
						player.stopNitro();
					}
					impactForce = 250000; // HEAVY IMPACT
				}
				carController.getRigidBody().AddExplosionForce(impactForce,  collision.contacts[0].point, 40);	
			}
		}else{
			// Field contacts never push the car. They only stop nitro on hard hits.
			if(collision.relativeVelocity.magnitude > 10){
				player.stopNitro();
			}
		}

		// CRASH CONTROL
		if(!player.getTeam().isMyTeam || !player.isSelectedPlayer()){ // TEAM CrashScore
			return;
		}
		
		if(collision.collider.name.Contains("Collider")){ // player colloider.
			if(collision.relativeVelocity.magnitude < 1){
				return;
			}
			// A hit counts only if the other transform is within 2.5 units of a point 2.3 units
			// ahead of this car, that is, roughly head-on.
			Vector3 crashPoint = transform.position+transform.forward*2.3f;
			if(Vector3.Distance(collision.transform.position, crashPoint) < 2.5f){
				if(!collision.collider.gameObject.GetComponentInParent<IPlayer>().getTeam().isMyTeam){
					// Speed is capped at 40 and the score is 10 + speed², so a 20 unit/s hit
					// scores 410 and the largest possible score is 1610.
					float crashSpeed = Mathf.Min(40, collision.relativeVelocity.magnitude);
					long score = (long)(10+crashSpeed*crashSpeed);
					player.getTeam().increaseCrashScore(Mathf.Min(2000, (int)score));	
				}
			}
		}
	}		
}
}
