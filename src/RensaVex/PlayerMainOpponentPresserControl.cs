/*
 * Hands the player to PressToTheOpponentHastheBall against the opponent carrying the ball; issues
 * nothing when the opponent has no carrier.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerMainOpponentPresserControl
	{
		public PlayerMainOpponentPresserControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			if (playerTeam.opponentTeam.teamHasTheBall && playerTeam.opponentTeam.playerHasTheBallIndex != -1) {
				IPlayer opponentHasTheBall = playerTeam.opponentTeam.players [playerTeam.opponentTeam.playerHasTheBallIndex];
				PressToTheOpponentHastheBall.press (player, opponentHasTheBall, playerTeam);
			}
		}
	}
}
