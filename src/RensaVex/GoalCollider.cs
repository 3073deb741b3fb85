/*
 * Reports a goal to the GameController whenever a collider whose name contains "ball" enters this
 * trigger, passing this collider's isMyTeamCollider flag.
 */
using UnityEngine;

namespace RensaVex
{
	public class GoalCollider : MonoBehaviour {


		GameController gameController;

		public bool isMyTeamCollider;

		// Use this for initialization
		void Start () {

			gameController = (GameController) FindObjectOfType (typeof(GameController));

		}
		
		void OnTriggerEnter (Collider other) {

			if (other.name.Contains ("ball")) {
				gameController.goalScored (isMyTeamCollider);

			}
		}
	}
}
