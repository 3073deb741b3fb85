/*
 * Moves the player toward the most open spot near its formation position, as chosen by
 * FindMostAvailableEmptyAreaToThePoint.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerChasingFormationPointAndEmptyAreaControl
	{
		public PlayerChasingFormationPointAndEmptyAreaControl ()
		{
		}
		
		public static void play (IPlayer player, Team playerTeam)
		{
			GoToPosition.go (player, FindMostAvailableEmptyAreaToThePoint.find(player, playerTeam, player.getFormationPosition ()));
		}
	}
}
