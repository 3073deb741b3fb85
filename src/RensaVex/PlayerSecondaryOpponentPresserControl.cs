/*
 * While an opponent carries the ball, moves the player to the average of that carrier, its
 * formation position and its own goal.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerSecondaryOpponentPresserControl
	{
		public PlayerSecondaryOpponentPresserControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			if (playerTeam.opponentTeam.teamHasTheBall && playerTeam.opponentTeam.playerHasTheBallIndex != -1) {
				IPlayer opponentHasTheBall = playerTeam.opponentTeam.players [playerTeam.opponentTeam.playerHasTheBallIndex];
				// Example: carrier (9,0,0), formation point (3,0,3) and goal (0,0,0) give (4,0,1).
				Vector3 pressPoint = (opponentHasTheBall.getTransform ().position + player.getFormationPosition () + playerTeam.myKale.position) / 3;
				GoToPosition.go (player, pressPoint);
			}
		}
	}
}
