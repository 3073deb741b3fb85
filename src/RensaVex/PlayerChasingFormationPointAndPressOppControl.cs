/*
 * Moves the player halfway between its formation position and the opponent who stands nearest to
 * that position.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerChasingFormationPointAndPressOppControl
	{
		public PlayerChasingFormationPointAndPressOppControl ()
		{
		}
		
		public static void play (IPlayer player, Team playerTeam)
		{
			int oppNearIndex = FindTheNearestPlayerToThePoint.find (playerTeam.opponentTeam.players, player.getFormationPosition (), null, false);
			// Example: an opponent at (4,0,0) and a formation point at (0,0,2) give a press point
			// of (2,0,1).
			Vector3 pressPoint = (playerTeam.opponentTeam.players [oppNearIndex].getTransform ().position + player.getFormationPosition ()) / 2;
			GoToPosition.go (player, pressPoint);
		}
	}
}
