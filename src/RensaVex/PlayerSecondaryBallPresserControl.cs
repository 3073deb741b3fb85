/*
 * While an opponent carries the ball, moves the player halfway between the ball and its formation
 * position; otherwise issues no movement.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerSecondaryBallPresserControl
	{
		public PlayerSecondaryBallPresserControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			if (playerTeam.opponentTeam.teamHasTheBall && playerTeam.opponentTeam.playerHasTheBallIndex != -1) {
				Vector3 pressPoint = (playerTeam.ball.transform.position + player.getFormationPosition ()) / 2;
				GoToPosition.go (player, pressPoint);
			}
		}
	}
}
