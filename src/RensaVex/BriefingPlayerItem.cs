using UnityEngine;

namespace RensaVex
{
	public class BriefingPlayerItem : MonoBehaviour
	{
		
		public Transform player;
		
		
		public EPlayerType playerType;
		
		public int index;
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Spins about the Y axis at 10 degrees per second, independent of frame rate.
			transform.Rotate(0,Time.deltaTime*10,0);
		}
		
	}
}
