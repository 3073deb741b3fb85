/*
 * Decides each step what the ball carrier does, using a timed decision stored on the player
 * (SHOOT, ASSIST, GOTOFORMATION or NONE) with a timestamp. A SHOOT window keeps trying shots and
 * heads for the opponent goal, swerving to open space under pressure. An ASSIST window keeps
 * passing to the stored teammate. When nothing is in force, the last block looks for a pass once
 * the carrier is pressed or has held the ball too long.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerHasTheBallControl
	{
		public PlayerHasTheBallControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{ 
			// the player decided to shoot, try to shoot as long as possible
			if (player.getInstantDecision () == InstantDesicion.SHOOT && (Time.time - player.getInstantDecisionTime ()) < playerTeam.getCapabilites().tryToShootDuration) {
				ShootControl.doControlAndShootIfAvailable (player, playerTeam);

				bool isUnderAttack = ControlUnderAttack.doControl(player, player.getTeam(), playerTeam.getCapabilites().underAttackDistance);
				if(isUnderAttack) {
					// Random jump-or-nitro roll whose threshold falls with team power: 0.7 at
					// power 0, 0.45 at half of MAX_TEAM_POWER, 0.2 at full; the 1f factor keeps
					// the division in floating point.
					if(playerTeam.aggresivity > 0.5f
					   && player.getRandomValueForOneSecond() > 0.7f - 0.5f * playerTeam.teamPower / (1f * FootballTeam.MAX_TEAM_POWER)) {
						if(Random.value > 0.5f) {
							player.jump();
						} else {
							controlIfNitroPositionAndNitro(player, playerTeam);
						}
					}

					GoToPosition.go(player, FindMostAvailableEmptyAreaToThePoint.find(player, playerTeam, playerTeam.opponentKale.position));
				} else {
					GoToPosition.go (player, playerTeam.opponentKale.position);
				}
            } else if (player.getInstantDecision () == InstantDesicion.SHOOT) {    
               	// The expired window becomes GOTOFORMATION with a fresh timestamp, so on this step
               	// only the pass search at the end can still act.
               	player.setInstantDecisionTime (Time.time);
				player.setInstantDecision (InstantDesicion.GOTOFORMATION); 
			} 
			
			// With no decision yet, an available shot opens a SHOOT window; otherwise the carrier
			// returns to its formation position.
			if (player.getInstantDecision () == InstantDesicion.NONE) { 
				if (ShootControl.doControlAndShootIfAvailable (player, playerTeam)) { 
					if (player.getInstantDecision () != InstantDesicion.SHOOT) { 											
						player.setInstantDecisionTime (Time.time); 
						player.setInstantDecision (InstantDesicion.SHOOT); 
					} 
				} else { 
					GoToPosition.go (player, player.getFormationPosition ()); 
				} 
			}

			// A pass tried for longer than tryToPassDuration gives way to a SHOOT window as soon
			// as a shot is available.
			if (player.getInstantDecision () == InstantDesicion.ASSIST && (Time.time - player.getInstantDecisionTime ()) > playerTeam.getCapabilites().tryToPassDuration) {
				if(ShootControl.doControlAndShootIfAvailable (player, playerTeam) && player.getInstantDecision() != InstantDesicion.SHOOT) {
					player.setInstantDecisionTime (Time.time);
					player.setInstantDecision (InstantDesicion.SHOOT);
				}
			}
			
			// The stored teammate is used only inside an open ASSIST window; in every other case
			// it is cleared, so the next pass starts from a fresh search.
			if (player.getIPlayerToAssist () != null && player.getInstantDecision () == InstantDesicion.ASSIST && (Time.time - player.getInstantDecisionTime ()) < playerTeam.getCapabilites().tryToPassDuration) {
				GiveAssistToPlayer.assist (player, player.getIPlayerToAssist (), playerTeam, playerTeam.opponentKale.position, playerTeam.ball);
			} else { 
				player.setIPlayerToAssist (null);
				
				if (player.getInstantDecision () != InstantDesicion.SHOOT) { 
					IPlayer assistPlayer = null;

					bool isUnderAttack = ControlUnderAttack.doControl(player, player.getTeam(), playerTeam.getCapabilites().underAttackDistance);
					
					if(isUnderAttack && playerTeam.aggresivity > 0.4f
					   && player.getRandomValueForOneSecond() > 0.7f - 0.5f * playerTeam.teamPower / (1f * FootballTeam.MAX_TEAM_POWER)) {
						if(Random.value > 0.5f) {
							player.jump();
						} else {
							controlIfNitroPositionAndNitro(player, playerTeam);
						}
					}

					// Search for a pass only when pressed, or after holding the ball longer than
					// tryToShootDuration since the magnet took it.
					if (isUnderAttack || (Time.time - player.getBallMagnet ().getBallMineStartTime ()) > playerTeam.getCapabilites().tryToShootDuration) {
						assistPlayer = FindMostAvailableAssistPlayer.findPlayer (player,
						                                      playerTeam.players,
						                                      playerTeam.opponentTeam.players,
						                                      null,
						                                      playerTeam.getCapabilites().minOppDistanceToAssistPlayer,
						                                      playerTeam.getCapabilites().minAssistPlayerDistanceToMe,
						                                      0f,
						                                      playerTeam.opponentKale.position,
						                                      playerTeam.isToAttack,
						                                      playerTeam.isToDefence);
					}
					// Storing the teammate and stamping ASSIST lets the following steps continue
					// this pass through the branch above.
					if (assistPlayer != null) {
						player.setIPlayerToAssist (assistPlayer);
						player.setInstantDecisionTime (Time.time);
						player.setInstantDecision (InstantDesicion.ASSIST);
						GiveAssistToPlayer.assist (player, assistPlayer, playerTeam, playerTeam.opponentKale.position, playerTeam.ball);
					}
				} 
			}
		}

		/// <summary>
		/// Fires nitro only when the player faces the opponent goal closely: under 15 degrees when
		/// isClosestToOppKale is true and the selected field's size exceeds 1.5, or under 5 degrees
		/// when it is false. Both direction vectors are flattened onto the ground plane first.
		/// </summary>
		private static void controlIfNitroPositionAndNitro(IPlayer player, Team playerTeam) {
			Vector3 vectorToMyKale = playerTeam.myKale.position - player.getTransform().position;
			vectorToMyKale.y = 0;
			vectorToMyKale.Normalize();

			Vector3 vectorToOpponent = playerTeam.opponentKale.position - player.getTransform().position;
			vectorToOpponent.y = 0;
			vectorToOpponent.Normalize();

			float angleBetweenMyForwardAndOppKale = Vector3.Angle (player.getTransform().forward, vectorToOpponent);

			bool isClosestToOppKale = vectorToMyKale.magnitude < vectorToOpponent.magnitude;

			float fieldSize = RensaVexGameGlobals.getInstance().selectedField.size;

			if((angleBetweenMyForwardAndOppKale < 15 && isClosestToOppKale == true && fieldSize > 1.5f)
			   || (angleBetweenMyForwardAndOppKale < 5 && isClosestToOppKale == false)) {
				player.nitro();
			}
		}
	}
}
