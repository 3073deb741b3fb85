/*
 * Records the host object's position and rotation on every physics step into bounded lists, then
 * plays them back on a hidden clone. initReplayObjects must run first: it clones the object, and
 * for the main replayer it hands the clone to the GameController as the replay camera target.
 * status 0 means recording and 1 means replaying. startReplay swaps which renderer is visible, and
 * playReplay swaps it back when done and, for the main replayer, tells the GameController the
 * replay ended. Every entry point returns early while replays are disabled in the global settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RensaVex
{
	// Stores all of the information about a replay recording

	public class ObjectReplayer : MonoBehaviour {

		GameObject replayObject;


		List<Vector3> previousPositions;
		List<Quaternion> previousRotations;
		int maxBackwardRecordPoints=500;

		int currentReplayIndex;
		int status = 0;

		bool initialized;

		GameController gameController;

		public bool isMainObjectReplayer;

		// Use this for initialization
		public void initReplayObjects(GameController gameController){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}

			if (!initialized) {
				this.gameController = gameController;

				replayObject = Instantiate (gameObject, transform.position, transform.rotation);

				resetReplayVectorsAndObjects ();
				initialized = true;

				if (isMainObjectReplayer) {
					gameController.setReplayCameraTarget (replayObject.transform);
				}
			}
		}


		public void resetReplayVectorsAndObjects(){

			previousPositions = new List<Vector3>();
			previousRotations = new List<Quaternion>();

			gameObject.GetComponent<MeshRenderer> ().enabled = true;
			replayObject.GetComponent<MeshRenderer> ().enabled = false;


			currentReplayIndex = 0;
			status = 0;
		}




		public void stopReplayAndResetReplayer(){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}
			if (status == 1) {
				resetReplayVectorsAndObjects ();
			}

		}

		void FixedUpdate(){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}

			if (!initialized) {
				return;
			}

			if (status == 0) {
				recordPositionAndRotation ();
			} else {
				playReplay ();
			}
		}


		void recordPositionAndRotation(){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}

			// The oldest entry is dropped only when the count already exceeds 500, so each list
			// holds at most 501 samples.
			if (previousPositions.Count > maxBackwardRecordPoints) {
				previousPositions.RemoveAt(0);
			}
			previousPositions.Add(gameObject.transform.position);

			if (previousRotations.Count > maxBackwardRecordPoints) {
				previousRotations.RemoveAt(0);
			}
			previousRotations.Add(gameObject.transform.rotation);

		}

		public void startReplay(){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}

			gameObject.GetComponent<MeshRenderer> ().enabled = false;
			replayObject.GetComponent<MeshRenderer> ().enabled = true;
			status = 1;
			currentReplayIndex = 0;
		}

		void playReplay(){

			if (!RensaVexGameGlobals.getInstance ().isReplayEnabled) {
				return;
			}


			// Playback stops at index 499 or at the end of the recording, whichever comes first.
			// With 501 samples, indices 0 to 498 are played.
			if ((currentReplayIndex  < maxBackwardRecordPoints -1) && (currentReplayIndex  < previousPositions.Count)){
				replayObject.transform.position = previousPositions [currentReplayIndex];
				replayObject.transform.rotation = previousRotations [currentReplayIndex];
				currentReplayIndex++;
			} else {
				status = 0;
				gameObject.GetComponent<MeshRenderer> ().enabled = true;
				replayObject.GetComponent<MeshRenderer> ().enabled = false;
				if (isMainObjectReplayer) {
					gameController.stopReplay ();
				}
			}
		}


	}

}
