/*
 * Moves the player straight to the formation position that TeamAI assigned it this step.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerChasingFormationPointControl
	{
		public PlayerChasingFormationPointControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			GoToPosition.go (player, player.getFormationPosition ());
		}
	}
}
