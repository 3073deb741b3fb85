/*
 * Holds a player transform, its player type and an index, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class GaragePlayerItem : MonoBehaviour
	{
		
		public Transform player;
		
		public EPlayerType playerType;
		
		public int index;
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
	}
}
