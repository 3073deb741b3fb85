/*
 * Spawns copies of a nitro or jump effect at each configured point and removes them after a fixed
 * delay. Each effect kind has its own array of live copies with one slot per point, and the array
 * is created on first use. A new call destroys whatever still sits in a slot before spawning
 * there. It then starts a coroutine that waits and destroys every copy in the array. A coroutine
 * from an earlier call keeps running, so when it wakes it destroys the copies that are in the
 * array at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RensaVex;

public class RealisticCarControllerV2ParticleController : MonoBehaviour{

	public void doNitro(){
		if(nitroPoints == null){
			return;
		}
		if(nitroParticles == null){
			// One slot per point.
			nitroParticles = new Transform[nitroPoints.Length];
		}
		for(int i = 0; i < nitroPoints.Length; i++){
			if(nitroParticles[i] != null){
				Destroy(nitroParticles[i].gameObject);
			}
			// The copy is placed before it is parented. `SetParent` keeps world placement by
			// default, so the copy starts at the point's pose and then moves with the point.
			// Rotation is assigned to `localRotation` while the copy has no parent, so it equals
			// the point's world rotation.
			nitroParticles[i] = Instantiate(nitroParticle);
			nitroParticles[i].transform.position = nitroPoints[i].position;
			nitroParticles[i].transform.localRotation = nitroPoints[i].rotation;
			nitroParticles[i].SetParent(nitroPoints[i]);
		}
		StartCoroutine(IDestroyNitroParticles());
	}

	IEnumerator IDestroyNitroParticles(){
		// Nitro copies live for 2 seconds, against 1.5 seconds for jump copies.
		yield return new WaitForSeconds(2f);
		for(int i = 0; i < nitroParticles.Length; i++){
			if(nitroParticles[i] != null){
				Destroy(nitroParticles[i].gameObject);
			}
		}
	}

	public void doJump(){
		if(jumpPoints == null){
			return;
		}
		if(jumpParticles == null){
			jumpParticles = new Transform[jumpPoints.Length];
		}
		for(int i = 0; i < jumpPoints.Length; i++){
			if(jumpParticles[i] != null){
				Destroy(jumpParticles[i].gameObject);
			}
			// This repeats the nitro steps for the jump points: clear the slot, spawn, match the
			// point's pose, then parent to the point.
			jumpParticles[i] = Instantiate(jumpParticle);
			jumpParticles[i].transform.position = jumpPoints[i].position;
			jumpParticles[i].transform.localRotation = jumpPoints[i].rotation;
			jumpParticles[i].SetParent(jumpPoints[i]);
		}
		StartCoroutine(IDestroyJumpParticles());
	}

	IEnumerator IDestroyJumpParticles(){
		yield return new WaitForSeconds(1.5f);
		for(int i = 0; i < jumpParticles.Length; i++){
			if(jumpParticles[i] != null){
				Destroy(jumpParticles[i].gameObject);
			}
		}
	}

	public Transform[] nitroPoints;
	public Transform[] jumpPoints;

	public Transform nitroParticle;
	public Transform jumpParticle;

	Transform[] nitroParticles;
	Transform[] jumpParticles;
}
