using UnityEngine;

namespace RensaVex
{
	public class MultiplayerMatchFinishedSceneScript : MonoBehaviour {
		// Use this for initialization
		void Start () {
			// Lets the garage's back button return to this scene.
			RensaVexGameGlobals.getInstance().previousScene = "multiplayerMatchFinishedScene";
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void goToGameScene (){
			Application.LoadLevel("gameScene");
		}
	}
}
