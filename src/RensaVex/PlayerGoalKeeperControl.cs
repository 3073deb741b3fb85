/*
 * Goalkeeper behaviour: holding the ball, it passes to a free teammate or moves to open space;
 * otherwise it leaves its formation spot only to chase a ball near its own goal.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerGoalKeeperControl
	{
		public PlayerGoalKeeperControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			// if my team has the ball
			if (playerTeam.teamHasTheBall) {
				if(player.getBallMagnet().isBallMine() == true) {
					// GO TO BALL AND SHOOT OR ASSIST

					float minOppDistanceToAssistPlayer = 0.01f;
					float minAssistPlayerDistanceToMe = 1.0f;

					IPlayer assistPlayer = FindMostAvailableAssistPlayer.findPlayer(player, playerTeam.players, playerTeam.opponentTeam.players, null, minOppDistanceToAssistPlayer, minAssistPlayerDistanceToMe, 0f, playerTeam.opponentKale.position, true, false);
					if(assistPlayer != null) {
						GiveAssistToPlayer.assist(player, assistPlayer, playerTeam, playerTeam.opponentKale.position, playerTeam.ball);
					} else {
						// no way to assist
						GoToPosition.go(player, FindMostAvailableEmptyAreaToThePoint.find(player, playerTeam, player.getFormationPosition()));
					}
				} else if( Vector3.Distance(playerTeam.ball.transform.position, playerTeam.myKale.transform.position) < playerTeam.fieldLength / 4) {
					// Team in possession but not the keeper: it comes out only for a ball within a
					// quarter field length of its goal, e.g. under 25 on a 100-long field.
					GoToPosition.go(player, playerTeam.ball.transform.position);
				} else {
					GoToPosition.go (player, player.getFormationPosition ());
				}
			} else if( Vector3.Distance(playerTeam.ball.transform.position, playerTeam.myKale.transform.position) < playerTeam.fieldLength / 2) {
				// Out of possession the reach doubles to half the field length, 50 on a 100-long
				// field.
				GoToPosition.go(player, playerTeam.ball.transform.position);
			} else {
				GoToPosition.go(player, player.getFormationPosition ());
			}
		}
	}
}
