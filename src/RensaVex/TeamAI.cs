/*
 * Runs one team's AI every physics step on the Team component of the same GameObject. Once Team is
 * initialized and one-time coefficients are set, each step finds the selected player and ball
 * holder. It then derives aggressivity, formation index, attack coefficients and offence or
 * defence status, assigns roles, and hands each AI-driven player to its role's static control
 * class. All steps share state through Team fields, so their order matters.
 */
using System;
using System.Linq;
using UnityEngine;

namespace RensaVex
{
	public class TeamAI : MonoBehaviour
	{
		public static int OFFENCE_GAME_STATUS = 1;
		public static int DEFENCE_GAME_STATUS = 2;
		
		private Team team;
		
		/* CLASS VARIABLES */
		private int selectePlayerIndex = -1;
		
		/* COEFFICIENTS AND GLOBAL VALUES */
		private bool gameCoeffsInitialized;
				
		/* REFERENCES */
		public GameController gameController;

		/* MONOBEHAVIOUR METHODS */
		void Start ()
		{
			this.team = GetComponent<Team> ();
		}
	
		void FixedUpdate ()
		{
			// Nothing runs until Team is initialized; coefficient setup then happens once, on the
			// first step after that.
			if (!team.initialized)
				return;
			
			if (!this.gameCoeffsInitialized) {
				this.initializeGameCoefficients ();
				this.gameCoeffsInitialized = true;
			}
			// determinePlayerRoles relies on the holder scan and on isToAttack/isToDefence from
			// controlTeamGameStatus. controlGameCoefficients runs before controlTeamGameStatus, so
			// it sees the previous step's gameStatus.
			setPlayersSelectedPlayerPosition ();
			controlWhoHasTheBallAndTeamGameStatus ();
			calculateTeamAggresivity ();
			calculateFormation ();
			controlGameCoefficients ();
			controlTeamGameStatus ();
			determinePlayerRoles ();
			playTheRoles ();

			if (team.isMyTeam) {
				team.automaticPlayerChanger();

				if (RensaVexGameGlobals.getInstance().isAutoChangeCarEnabled == true) {
					// my team does not have the ball for more than 1.5 seconds, change to attacker
					if (!team.teamHasTheBall && (Time.time - team.lastBallInMyTeamTime) > 1.5f) {
						team.changeSelectedCar(true);
					}
				}
			}
		}
		
		/* PUBLIC METHODS */
		public Team getTeam ()
		{
			return this.team;
		}
		
		public void controlWhoHasTheBallAndTeamGameStatus ()
		{
			// Flags reset every step. The scan stops at the first player whose magnet owns the
			// ball, so teamHasPlayerInMagnetRange reflects only players before it, or the whole
			// team when nobody holds the ball.
			team.teamHasTheBall = false;
			team.playerHasTheBallIndex = -1;
			team.teamHasPlayerInMagnetRange = false;

			for(int i = 0; i < team.players.Length; i++) {
				if(team.players[i].getBallMagnet().isBallMine()) {
					team.teamHasTheBall = true;
					team.playerHasTheBallIndex = i;
					break;
				} else if(team.players[i].isBallInMagnetRange()) {
					team.teamHasPlayerInMagnetRange = true;
				}
			}
		}
		
		/// <summary>
		/// Takes the first selected player; if there is one, every other player is told to watch
		/// and given a reference to it. With none, the index stays -1 and the others keep what they
		/// were last given.
		/// </summary>
		public void setPlayersSelectedPlayerPosition ()
		{
			bool teamHasSelectedPlayer = false;
			selectePlayerIndex = -1;
			
			for (int i = 0; i < team.players.Length; i++) {
				if (team.players [i].isSelectedPlayer ()) {
					teamHasSelectedPlayer = true;
					selectePlayerIndex = i;
					break;
				}
			}
			
			if (selectePlayerIndex != -1) {
				for (int i = 0; i < team.players.Length; i++) {
					if (!team.players [i].isSelectedPlayer ()) {
						team.players [i].setIsToWatchPlayerHasTheBall (teamHasSelectedPlayer);
						team.players [i].setTeamSelectedPlayer (team.players [selectePlayerIndex]);
					}
				}
			}
		}
		
		public void setUserInputsOfSelectedPlayer (UserInputs userInputs)
		{
			if (selectePlayerIndex != -1) {
				team.players [selectePlayerIndex].getPlayerInputController ().setInput (userInputs);
			}
		}
		
		/// <summary>
		/// gameStatusSetTime changes only when the status changes, and the offence ramp-up delay in
		/// controlGameCoefficients counts from it; while holding the ball, lastBallInMyTeamTime is
		/// refreshed every step.
		/// </summary>
		public void controlTeamGameStatus ()
		{
			if (team.teamHasTheBall) {
				if (team.gameStatus != ETeamGameStatus.OFFENCE) {
					team.gameStatus = ETeamGameStatus.OFFENCE;
					team.gameStatusSetTime = Time.time;
					team.isToAttack = true;
					team.isToDefence = false;
				}
				team.lastBallInMyTeamTime = Time.time;
			} else if (team.opponentTeam.teamHasTheBall) {
				if (team.gameStatus != ETeamGameStatus.DEFENCE) {
					team.gameStatus = ETeamGameStatus.DEFENCE;
					team.gameStatusSetTime = Time.time;
					team.isToAttack = false;
					team.isToDefence = true;
				}
			} else {
				// A loose ball keeps an OFFENCE team attacking for secondsToOffenceAfterLosingBall
				// after losing it; otherwise the ball's position decides.
				if ((team.gameStatus == ETeamGameStatus.OFFENCE)
				    && (Time.time - team.lastBallInMyTeamTime < team.secondsToOffenceAfterLosingBall)) {
					team.isToAttack = true;
					team.isToDefence = false;						
				} else {

					if (team.gameStatus != ETeamGameStatus.DEFENCE) {
						team.gameStatus = ETeamGameStatus.DEFENCE;
						team.gameStatusSetTime = Time.time;
						team.isToAttack = false;
						team.isToDefence = true;
					}
					
					float distanceBallToMyKale = Vector3.Distance (team.ball.transform.position, team.myKale.transform.position);
					float distanceBallToOppKale = Vector3.Distance (team.ball.transform.position, team.opponentKale.transform.position);

					// OFFENCE when a third of the ball's distance to the own goal is at most a
					// fifth of its distance to the opponent goal: on a straight 100-long line that
					// holds up to 37.5 from the own goal (30 gives 10 vs 14, 40 gives 13.3 vs 12).
					// The DEFENCE switch just above can be reversed here in the same step.
					if (distanceBallToMyKale / 3 <= distanceBallToOppKale / 5) {

						if (team.gameStatus != ETeamGameStatus.OFFENCE) {
							team.gameStatus = ETeamGameStatus.OFFENCE;
							team.gameStatusSetTime = Time.time;
							team.isToAttack = true;
							team.isToDefence = false;
						}
					} else {
						if (team.gameStatus != ETeamGameStatus.DEFENCE) {
							team.gameStatus = ETeamGameStatus.DEFENCE;
							team.gameStatusSetTime = Time.time;
							team.isToAttack = false;
							team.isToDefence = true;
						}
					}
				}
			}
		}
		
		/* PRIVATE METHODS */
		private void initializeGameCoefficients ()
		{
			this.team.isToAttackToTheBallWhileDefencing = false;
			this.team.secondsToOffenceAfterLosingBall = 2.5f + 0.3f * team.teamPower;
			this.team.ballAttackerPlayersCount = 1;

			// For two players, determinePlayerRoles overrides this flag each step from
			// aggressivity.
			if (this.team.playerCount == 1) {
				this.team.isGoalKeeperExists = false;
			} else {
				this.team.isGoalKeeperExists = true;
			}
		}
		
		/// <summary>
		/// Aggressivity grows with the fraction of the round played and is higher for a trailing
		/// team; later rounds use steeper coefficients. Example for round 1, trailing, teamPower
		/// 10, half the round gone: 0.2 + 0.1 + 0.3 = 0.6. The result is capped at 1 at the end.
		/// </summary>
		private void calculateTeamAggresivity ()
		{
			if (gameController.game.round == 1) {
				if (this.team.score < this.team.opponentTeam.score) {
					this.team.aggresivity = 0.2f + (this.team.teamPower) * 0.01f + 0.6f * (gameController.game.totalTimePassed / gameController.game.roundInterval);
				} else {
					this.team.aggresivity = 0.1f + (this.team.teamPower) * 0.005f + 0.5f * (gameController.game.totalTimePassed / gameController.game.roundInterval);
				}
				
				// At most once every 20 seconds while aggressivity exceeds 0.4, the multiplier is
				// re-rolled: with probability equal to aggressivity it becomes 2 to 3 (3 to 4 in
				// later rounds), otherwise 1.
				if (team.aggresivity > 0.4 && (Time.time - team.offenceCoefficientMultiplierTime) > 20) {
					team.offenceCoefficientMultiplierTime = Time.time;
					
					if (UnityEngine.Random.value < team.aggresivity) {
						team.offenceCoefficientMultiplier = 2f + UnityEngine.Random.value;
					} else {
						team.offenceCoefficientMultiplier = 1f;
					}
				}
			} else if (gameController.game.round > 1) {
				if (this.team.score < this.team.opponentTeam.score) {
					this.team.aggresivity = 0.2f + (this.team.teamPower) * 0.02f + 0.7f * (gameController.game.totalTimePassed / gameController.game.roundInterval);
				} else {
					this.team.aggresivity = 0.1f + (this.team.teamPower) * 0.01f + 0.7f * (gameController.game.totalTimePassed / gameController.game.roundInterval);
				}

				if (team.aggresivity > 0.4 && (Time.time - team.offenceCoefficientMultiplierTime) > 20) {
					team.offenceCoefficientMultiplierTime = Time.time;

					if (UnityEngine.Random.value < team.aggresivity) {
						team.offenceCoefficientMultiplier = 3f + UnityEngine.Random.value;
					} else {
						team.offenceCoefficientMultiplier = 1f;
					}
				}
			}

			if (team.isMyTeam == false && gameController.game.type == EGameType.CHAMPIONSHIP
			    && RensaVexChampionShipManager.getInstance().gGameDay < 3) {
				team.aggresivity *= 0.8f;
			}

			this.team.aggresivity = Mathf.Min (1f, this.team.aggresivity);
		}
		
		/// <summary>
		/// Index is floor(count * aggressivity) capped at count - 1: with 4 formations, 0.6 picks 2
		/// and 1.0 gives 4, capped to 3. Other team sizes keep the previous index.
		/// </summary>
		private void calculateFormation ()
		{
			if (this.team.players.Length == 1) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.onePlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.onePlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 2) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.twoPlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.twoPlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 3) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.threePlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.threePlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 4) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.fourPlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.fourPlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 6) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.sixPlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.sixPlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 9) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.ninePlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.ninePlayerFormations.Length * this.team.aggresivity));
			} else if (this.team.players.Length == 11) {
				this.team.formation = (int)Mathf.Min (AIPositionGenerator.elevenPlayerFormations.Length - 1, Mathf.Floor (AIPositionGenerator.elevenPlayerFormations.Length * this.team.aggresivity));
			}
		}

		private void controlGameCoefficients ()
		{
			// A trailing team treats the ball as threatening within 1.6 thirds of the field length
			// instead of one third, and sends two players at it.
			this.team.isToAttackToTheBallWhileDefencing = (Vector3.Distance (team.ball.transform.position, this.team.myKale.transform.position) < 1 * team.fieldLength / 3);
			
			this.team.ballAttackerPlayersCount = 1;
			if (this.team.score < this.team.opponentTeam.score) {
				this.team.isToAttackToTheBallWhileDefencing = (Vector3.Distance (team.ball.transform.position, this.team.myKale.transform.position) < 1.6f * team.fieldLength / 3);
				this.team.ballAttackerPlayersCount = 2;
				this.team.farestSecondsToAttackToBallAfterLosingTheBall = 30 - 0.5f * this.team.teamPower;
			} else {
				this.team.farestSecondsToAttackToBallAfterLosingTheBall = 30 - 0.4f * this.team.teamPower;
			}
			
			// In defence offenceCoef only sinks toward a target, at (0.1 + 0.1*aggressivity) per
			// second, never below 0.3. The target is ball distance over field length clamped to
			// 0.3-0.85, minus 0.1 + 0.01*(MAX_TEAM_POWER - teamPower) - 0.05*aggressivity. With
			// the ball 60 from the own goal on a 100 field, full power and aggressivity 0.4: 0.6 -
			// 0.08 = 0.52.
			if (this.team.gameStatus == ETeamGameStatus.DEFENCE) {
				float distanceBallToMyKale = Vector3.Distance (team.ball.transform.position, this.team.myKale.position);
				float targetOffenceCoef = Mathf.Clamp (distanceBallToMyKale / this.team.fieldLength, 0.3f, 0.85f);
				targetOffenceCoef -= 0.1f + 0.01f * (FootballTeam.MAX_TEAM_POWER - team.teamPower) - 0.05f * this.team.aggresivity;
				targetOffenceCoef = Mathf.Max (0.3f, targetOffenceCoef);
				if (this.team.offenceCoef > targetOffenceCoef) {
					this.team.offenceCoef -= (0.1f + 0.1f * this.team.aggresivity) * Time.deltaTime;
				}
				this.team.offenceCoef = Mathf.Max (0.3f, this.team.offenceCoef);
			} else if (this.team.gameStatus == ETeamGameStatus.OFFENCE) {
				// In offence the coefficient climbs while under 0.96, after a delay from the last
				// status change: 4 - 0.1*teamPower - 2*aggressivity seconds for teams above two
				// players. With power 10 and aggressivity 0.5, that is 2 seconds.
				if (this.team.offenceCoef < 0.96) {
					if (this.team.players.Length > 2) {
						if ((Time.time - this.team.gameStatusSetTime) > 4 - 0.1f * this.team.teamPower - 2 * this.team.aggresivity) {
							this.team.offenceCoef += 0.15f * this.team.offenceCoefficientMultiplier * team.aggresivity * Time.deltaTime;
						}
					} else {
						if ((Time.time - this.team.gameStatusSetTime) > 2 - 0.1f * this.team.teamPower - 2 * this.team.aggresivity) {
							this.team.offenceCoef += 0.35f * this.team.aggresivity * Time.deltaTime;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds every role each step: all players first get their formation position and the
		/// plain chasing role. The keeper, ball pressers and carrier are then picked, and the
		/// players left over get an attacking or defending variant.
		/// </summary>
		public void determinePlayerRoles ()
		{
			Vector3[] formationPositions = null;
			formationPositions = AIPositionGenerator.calculateTeamPlayerPositions (this.team);

			for (int i = 0; i < this.team.players.Length; i++) {
				this.team.players [i].setFormationPosition (formationPositions [i]);
				this.team.players [i].setPlayerRole (EPlayerRole.PLAYER_CHASING_FORMATION_POINT);
			}
			int goalKeeperIndex = -1; 
			
			if(this.team.players.Length == 1) {
				this.team.isGoalKeeperExists = false;
			}
			
			if(this.team.players.Length == 2) {
				if (this.team.aggresivity > 0.6f) {
					this.team.isGoalKeeperExists = false;
				} else {
					this.team.isGoalKeeperExists = true;
				}
			}

			// Player 0 keeps the job when the keeper is fixed; otherwise the player nearest the
			// own goal takes it if the search finds one.
			if (this.team.isGoalKeeperExists == true && this.team.players.Length > 1) {
				goalKeeperIndex = 0;
				
				// if auto goal keeper is on
				if (!this.team.isGoalKeeperFixed) {
					// determine goal keeper using distance
					int nearestToKaleIndex = FindTheNearestPlayerToThePoint.find (this.team.players, this.team.myKale.transform.position, null, true);
					if (nearestToKaleIndex != -1) {
						goalKeeperIndex = nearestToKaleIndex;
					}
				}
				this.team.players [goalKeeperIndex].setPlayerRole (EPlayerRole.GOAL_KEEPER);
			}
			
			if (!this.team.teamHasTheBall && this.team.ballAttackerPlayersCount > 0) {
				// Slot 0 holds the keeper index (-1 without one), and later slots fill with
				// players nearest the ball. The whole array goes into each search, so with
				// ballAttackerPlayersCount 2 it ends as [keeper, main presser, secondary presser].
				// Pressing roles take their opponent-carrier versions while the opponent holds the
				// ball.
				int[] nearestPlayersToBall = new int[this.team.ballAttackerPlayersCount + 1];
				
				for (int i = 0; i < nearestPlayersToBall.Length; i++) {
					nearestPlayersToBall [i] = -1;
				}
				nearestPlayersToBall [0] = goalKeeperIndex;

				for (int i = 1; i < nearestPlayersToBall.Length; i++) {
					int index = FindTheNearestPlayerToThePoint.find (this.team.players, this.team.ball.transform.position, nearestPlayersToBall, true);
					if (index != -1) {
						nearestPlayersToBall [i] = index;
						if (i == 0) {
							continue;
						} else if (i == 1) {
							if (this.team.opponentTeam.teamHasTheBall) {
								this.team.players [nearestPlayersToBall [i]].setPlayerRole (EPlayerRole.PLAYER_PRESSING_OPP_GOT_THE_BALL_MAIN);
							} else {
								this.team.players [nearestPlayersToBall [i]].setPlayerRole (EPlayerRole.PLAYER_PRESSING_THE_BALL_MAIN);
							}
						} else {
							if (this.team.opponentTeam.teamHasTheBall) {
								this.team.players [nearestPlayersToBall [i]].setPlayerRole (EPlayerRole.PLAYER_PRESSING_OPP_GOT_THE_BALL_SECONDARY);
							} else {
								this.team.players [nearestPlayersToBall [i]].setPlayerRole (EPlayerRole.PLAYER_PRESSING_THE_BALL_SECONDARY);
							}
						}
					}
				}
			}
			
			if (this.team.teamHasTheBall) {
				// A keeper holding the ball keeps GOAL_KEEPER, whose control handles passing; the
				// holder scan sets playerHasTheBallIndex together with teamHasTheBall.
				if (this.team.playerHasTheBallIndex != goalKeeperIndex) {
					this.team.players [this.team.playerHasTheBallIndex].setPlayerRole (EPlayerRole.PLAYER_HAS_THE_BALL);
				}
			}
			
			for (int i = 0; i < this.team.players.Length; i++) {
				if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_CHASING_FORMATION_POINT) {
					if (this.team.isToAttack) {
						this.team.players [i].setPlayerRole (EPlayerRole.PLAYER_CHASING_FORMATION_POINT_AND_EMPTY_AREA);
					} else if (this.team.isToDefence) {
						this.team.players [i].setPlayerRole (EPlayerRole.PLAYER_CHASING_FORMATION_POINT_AND_PRESSING_OPP);
					}
					
				}
			}
		}
		
		/// <summary>
		/// The selected player of the isMyTeam team is left to user input, and players whose
		/// getIsToPlay is false get no command this step.
		/// </summary>
		private void playTheRoles ()
		{
			for (int i = 0; i < this.team.players.Length; i++) {
				if (this.team.players [i].isSelectedPlayer () && team.isMyTeam) {
					continue;
				}
				
				if (team.players [i].getIsToPlay () == false) {
					continue;
				}

				if (this.team.players [i].getPlayerRole () == EPlayerRole.GOAL_KEEPER) {
					PlayerGoalKeeperControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_HAS_THE_BALL) {
					PlayerHasTheBallControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_PRESSING_OPP_GOT_THE_BALL_MAIN) {
					PlayerMainOpponentPresserControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_PRESSING_OPP_GOT_THE_BALL_SECONDARY) {
					PlayerSecondaryOpponentPresserControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_PRESSING_THE_BALL_MAIN) {
					PlayerMainBallPresserControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_PRESSING_THE_BALL_SECONDARY) {
					PlayerSecondaryBallPresserControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_CHASING_FORMATION_POINT) {
					PlayerChasingFormationPointControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_CHASING_FORMATION_POINT_AND_EMPTY_AREA) {
					PlayerChasingFormationPointAndEmptyAreaControl.play (this.team.players [i], this.team);
				} else if (this.team.players [i].getPlayerRole () == EPlayerRole.PLAYER_CHASING_FORMATION_POINT_AND_PRESSING_OPP) {
					PlayerChasingFormationPointAndPressOppControl.play (this.team.players [i], this.team);
				}   
			}   
		} 
	}
}
