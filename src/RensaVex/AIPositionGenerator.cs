/*
 * Holds fixed formation tables for teams of 1, 2, 3, 4, 6, 9 or 11 players and turns a chosen
 * layout into world positions. Each table is an array of formations, and each formation has one
 * Vector3 per player: x is a fraction of the way from the team's own goal toward the opponent
 * goal, and y is a sideways fraction measured from the pitch middle. Every size also has a
 * one-entry briefing table. calculateTeamPlayerPositions reads a Team's live state and passes it
 * to calculateAllPlayerPositions, which maps the chosen layout onto the pitch. getFormationArray
 * hands back a raw layout without mapping it.
 */
using UnityEngine;

namespace RensaVex
{
	// ball position, goal position, opponent goal position, 
	public class AIPositionGenerator : MonoBehaviour
	{
		// for going left
		public static Vector3[][] elevenPlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.5f, -0.6f, 1.5f),
				new Vector3 (0.36f, -0.35f, 1.0f),
				new Vector3 (0.45f, 0.0f, 0.5f),
				new Vector3 (0.36f, 0.35f, 1.0f),
				new Vector3 (0.5f, 0.6f, 1.5f),
				new Vector3 (0.65f, -0.5f, 1.5f),
				new Vector3 (0.65f, 0.0f, 1.0f),
				new Vector3 (0.65f, 0.5f, 1.5f),
				new Vector3 (0.8f, -0.42f, 2.0f),
				new Vector3 (0.8f, 0.42f, 2.0f)
			}
		};

		// array of formations for 11 players, each with vector3
		public static Vector3[][] elevenPlayerFormations = new Vector3[][]
		{
			new Vector3[] // 343
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.4f, -0.8f, 1.5f),
				new Vector3 (0.35f, -0.4f, 1.0f),
				new Vector3 (0.3f, 0.0f, 0.5f),
				new Vector3 (0.35f, 0.4f, 1.0f),
				new Vector3 (0.4f, 0.8f, 1.5f),
				new Vector3 (0.65f, -0.6f, 1.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.65f, 0.6f, 1.5f),
				new Vector3 (0.8f, -0.5f, 2.0f),
				new Vector3 (0.8f, 0.5f, 2.0f)
			}, 

			new Vector3[] // 4-4-2
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.4f, -0.6f, 1.0f),
				new Vector3 (0.3f, -0.2f, 0.5f),
				new Vector3 (0.3f, 0.2f, 0.5f),
				new Vector3 (0.4f, 0.6f, 1.0f),
				new Vector3 (0.7f, -0.6f, 2.0f),
				new Vector3 (0.6f, -0.2f, 1.5f),
				new Vector3 (0.6f, 0.2f, 1.5f),
				new Vector3 (0.7f, 0.6f, 2.0f),
				new Vector3 (0.8f, -0.5f, 2.0f),
				new Vector3 (0.8f, 0.5f, 2.0f)
			}, 

			new Vector3[] // 433
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.35f, -0.5f, 1.0f),
				new Vector3 (0.3f, 0.0f, 0.5f),
				new Vector3 (0.35f, 0.5f, 1.0f),
				new Vector3 (0.7f, -0.8f, 2.0f),
				new Vector3 (0.65f, -0.4f, 1.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.65f, 0.4f, 1.5f),
				new Vector3 (0.7f, 0.8f, 2.0f),
				new Vector3 (0.8f, -0.5f, 2.0f),
				new Vector3 (0.8f, 0.5f, 2.0f)
			}, 

			new Vector3[] // 442 second
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.35f, -0.8f, 1.0f),
				new Vector3 (0.3f, -0.4f, 0.5f),
				new Vector3 (0.3f, 0.4f, 0.5f),
				new Vector3 (0.35f, 0.8f, 1.0f),
				new Vector3 (0.65f, -0.3f, 1.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.65f, 0.3f, 1.5f),
				new Vector3 (0.8f, -0.5f, 2.0f),
				new Vector3 (0.75f, 0.0f, 1.5f),
				new Vector3 (0.8f, 0.5f, 2.0f)
			}, 
				
			new Vector3[] // 442 third
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.35f, -0.8f, 1.0f),
				new Vector3 (0.3f, -0.4f, 0.5f),
				new Vector3 (0.3f, 0.4f, 0.5f),
				new Vector3 (0.35f, 0.8f, 1.0f),
				new Vector3 (0.6f, -0.4f, 1.0f),
				new Vector3 (0.6f, 0.4f, 1.0f),
				new Vector3 (0.8f, -0.6f, 2.0f),
				new Vector3 (0.75f, -0.2f, 1.5f),
				new Vector3 (0.75f, 0.2f, 1.5f),
				new Vector3 (0.8f, 0.6f, 2.0f)
			}, 
				
			new Vector3[] // 4222
			{ 
				new Vector3 (0.15f, 0.0f, 0.0f),
				new Vector3 (0.35f, -0.3f, 1.0f),
				new Vector3 (0.3f, 0.0f, 0.5f),
				new Vector3 (0.35f, 0.3f, 1.0f),
				new Vector3 (0.6f, -0.4f, 1.5f),
				new Vector3 (0.5f, 0.0f, 1.0f),
				new Vector3 (0.6f, 0.4f, 1.5f),
				new Vector3 (0.8f, 0.5f, 2.0f),
				new Vector3 (0.7f, 0.0f, 1.5f),
				new Vector3 (0.8f, -0.5f, 2.0f),
				new Vector3 (0.9f, 0.0f, 2.0f)
			}, 
				
			new Vector3[] // 4321 first
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.4f, -0.5f, 1.0f),
				new Vector3 (0.3f, 0.0f, 0.5f),
				new Vector3 (0.4f, 0.5f, 1.0f),
				new Vector3 (0.6f, -0.4f, 1.0f),
				new Vector3 (0.6f, 0.4f, 1.0f),
				new Vector3 (0.85f, -0.6f, 2.0f),
				new Vector3 (0.75f, -0.3f, 1.5f),
				new Vector3 (0.75f, 0.3f, 1.5f),
				new Vector3 (0.85f, 0.6f, 2.0f),
				new Vector3 (0.9f, 0.0f, 2.0f)
			}
		};

		/// <summary>
		/// Holds a single layout, so a briefing call for nine players works only with formation
		/// index 0. An index that is valid for the match table, up to 8, is out of range here.
		/// </summary>
		public static Vector3[][] ninePlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.22f, 0.0f, 0.0f),
				new Vector3 (0.63f, -0.55f, 1.5f),
				new Vector3 (0.45f, -0.42f, 1.0f),
				new Vector3 (0.45f, 0.0f, 0.5f),
				new Vector3 (0.45f, 0.42f, 1.0f),
				new Vector3 (0.63f, 0.55f, 1.5f),
				new Vector3 (0.8f, -0.35f, 2.0f),
				new Vector3 (0.65f, 0.0f, 1.5f),
				new Vector3 (0.8f, 0.35f, 2.0f)
			}
		};
			
		/// <summary>
		/// Holds nine layouts, indices 0 to 8, each with nine entries. The first entry is always
		/// centred (y 0) and is the one nearest the team's own goal, at x 0.2 or 0.25.
		/// </summary>
		public static Vector3[][] ninePlayerFormations = new Vector3[][]
		{
			new Vector3[] // team 343
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.6f, -0.7f, 1.5f),
				new Vector3 (0.55f, -0.3f, 1.0f),
				new Vector3 (0.5f, 0.0f, 0.5f),
				new Vector3 (0.55f, 0.3f, 1.0f),
				new Vector3 (0.6f, 0.7f, 1.5f),
				new Vector3 (0.75f, -0.5f, 2.0f),
				new Vector3 (0.7f, 0.0f, 1.5f),
				new Vector3 (0.75f, 0.5f, 2.0f)
			}, 
				
			new Vector3[] // team 433
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.45f, -0.7f, 1.5f),
				new Vector3 (0.4f, -0.3f, 1.0f),
				new Vector3 (0.4f, 0.3f, 1.0f),
				new Vector3 (0.45f, 0.7f, 1.5f),
				new Vector3 (0.75f, -0.6f, 2.0f),
				new Vector3 (0.7f, -0.2f, 1.5f),
				new Vector3 (0.7f, 0.2f, 1.5f),
				new Vector3 (0.75f, 0.6f, 2.0f)
			}, 
				
			new Vector3[] // team 4231
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.45f, -0.5f, 1.0f),
				new Vector3 (0.4f, -0.2f, 0.5f),
				new Vector3 (0.4f, 0.2f, 0.5f),
				new Vector3 (0.45f, 0.5f, 1.0f),
				new Vector3 (0.75f, -0.5f, 1.5f),
				new Vector3 (0.7f, 0.0f, 1.0f),
				new Vector3 (0.75f, 0.5f, 1.5f),
				new Vector3 (0.8f, 0.0f, 2.0f)
			}, 
				
			new Vector3[] // team 4222
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.45f, -0.6f, 1.5f),
				new Vector3 (0.4f, -0.2f, 1.0f),
				new Vector3 (0.4f, 0.2f, 1.0f),
				new Vector3 (0.45f, 0.6f, 1.5f),
				new Vector3 (0.7f, -0.5f, 1.5f),
				new Vector3 (0.7f, 0.5f, 1.5f),
				new Vector3 (0.75f, -0.2f, 2.0f),
				new Vector3 (0.8f, 0.0f, 2.0f)
			}, 
				
			new Vector3[] // team 4321
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.45f, -0.5f, 0.5f),
				new Vector3 (0.4f, 0.0f, 1.0f),
				new Vector3 (0.45f, 0.5f, 0.5f),
				new Vector3 (0.75f, -0.5f, 1.5f),
				new Vector3 (0.7f, 0.0f, 1.0f),
				new Vector3 (0.75f, 0.5f, 1.5f),
				new Vector3 (0.85f, -0.3f, 2.0f),
				new Vector3 (0.85f, 0.3f, 2.0f)
			}, 
				
			new Vector3[] // team 433 second
			{ 
				new Vector3 (0.2f, 0.0f, 0.0f),
				new Vector3 (0.45f, -0.5f, 0.5f),
				new Vector3 (0.4f, 0.0f, 1.0f),
				new Vector3 (0.45f, 0.5f, 0.5f),
				new Vector3 (0.7f, -0.5f, 1.5f),
				new Vector3 (0.7f, 0.5f, 1.5f),
				new Vector3 (0.85f, -0.5f, 2.0f),
				new Vector3 (0.8f, 0.0f, 1.5f),
				new Vector3 (0.85f, 0.5f, 2.0f)
			}, 
				
			new Vector3[] // team 242
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.4f, -0.4f, 0.5f),
				new Vector3 (0.4f, 0.4f, 0.5f),
				new Vector3 (0.65f, -0.4f, 1.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.65f, 0.4f, 1.5f),
				new Vector3 (0.8f, -0.4f, 2.0f),
				new Vector3 (0.75f, 0.0f, 1.5f),
				new Vector3 (0.8f, 0.4f, 2.0f)
			}, 

			new Vector3[]
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.4f, 0.0f, 0.5f),
				new Vector3 (0.65f, -0.6f, 1.5f),
				new Vector3 (0.6f, -0.2f, 1.0f),
				new Vector3 (0.6f, 0.2f, 1.0f),
				new Vector3 (0.65f, 0.6f, 1.5f),
				new Vector3 (0.9f, -0.4f, 2.0f),
				new Vector3 (0.8f, 0.0f, 1.5f),
				new Vector3 (0.9f, 0.4f, 2.0f)
			}, 
				
			new Vector3[]
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.4f, 0.0f, 0.5f),
				new Vector3 (0.7f, -0.4f, 1.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.7f, 0.4f, 1.5f),
				new Vector3 (0.9f, -0.5f, 2.0f),
				new Vector3 (0.8f, -0.2f, 1.5f),
				new Vector3 (0.8f, 0.2f, 1.5f),
				new Vector3 (0.9f, 0.5f, 2.0f)
			}
		};
			
		/// <summary>
		/// Holds one layout, so only index 0 is valid in briefing mode for six players.
		/// </summary>
		public static Vector3[][] sixPlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.22f, 0.0f, 0.0f),
				new Vector3 (0.65f, -0.55f, 1.5f),
				new Vector3 (0.47f, -0.25f, 1.0f),
				new Vector3 (0.47f, 0.25f, 1.0f),
				new Vector3 (0.65f, 0.55f, 1.5f),
				new Vector3 (0.8f, 0.0f, 2.0f)
			}
		};
			
		/// <summary>
		/// Holds five layouts, indices 0 to 4, with six entries each. Every layout starts with the
		/// centred entry at x 0.25.
		/// </summary>
		public static Vector3[][] sixPlayerFormations = new Vector3[][]
		{
			new Vector3[] // 233 team
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.6f, -0.6f, 1.5f),
				new Vector3 (0.5f, -0.2f, 1.0f),
				new Vector3 (0.5f, 0.2f, 1.0f),
				new Vector3 (0.6f, 0.6f, 1.5f),
				new Vector3 (0.85f, 0.0f, 2.0f)
			}, 

			new Vector3[] // team 331
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.7f, -0.5f, 0.5f),
				new Vector3 (0.6f, 0.0f, 1.0f),
				new Vector3 (0.7f, 0.5f, 0.5f),
				new Vector3 (0.9f, -0.3f, 2.0f),
				new Vector3 (0.9f, 0.3f, 2.0f)
			}, 
				
			new Vector3[] // team 321
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.6f, -0.3f, 0.5f),
				new Vector3 (0.6f, 0.3f, 0.5f),
				new Vector3 (0.9f, -0.5f, 2.0f),
				new Vector3 (0.8f, 0.0f, 1.0f),
				new Vector3 (0.9f, 0.5f, 2.0f)
			}, 

			new Vector3[] // team 222
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.5f, 0.0f, 1.0f),
				new Vector3 (0.9f, -0.6f, 2.0f),
				new Vector3 (0.85f, -0.2f, 1.5f),
				new Vector3 (0.85f, 0.2f, 1.5f),
				new Vector3 (0.9f, 0.6f, 2.0f)

			}, 
				
			new Vector3[] // team 322
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.5f, 0.0f, 0.5f),
				new Vector3 (0.85f, -0.4f, 1.5f),
				new Vector3 (0.8f, 0.0f, 1.0f),
				new Vector3 (0.85f, 0.4f, 1.5f),
				new Vector3 (0.9f, 0.0f, 2.0f)
			}
		};

		/// <summary>
		/// Holds one layout, so only index 0 is valid in briefing mode.
		/// </summary>
		public static Vector3[][] fourPlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.75f, -0.4f, 1.5f),
				new Vector3 (0.55f, 0.0f, 1.0f),
				new Vector3 (0.75f, 0.4f, 1.5f)
			}
		};
			
		/// <summary>
		/// Holds three layouts, indices 0 to 2, each with four entries.
		/// </summary>
		public static Vector3[][] fourPlayerFormations = new Vector3[][]
		{
			new Vector3[] // team 22 first
			{ 
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.8f, -0.5f, 1.5f),
				new Vector3 (0.75f, 0.0f, 1.0f),
				new Vector3 (0.8f, 0.5f, 1.5f)
			},
				
			new Vector3[] // team 22 second
			{ 
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.75f, -0.35f, 1.0f),
				new Vector3 (0.75f, 0.35f, 1.0f),
				new Vector3 (0.9f, 0.0f, 1.5f)
			}, 

			new Vector3[] // team 312
			{ 
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.75f, 0.0f, 1.0f),
				new Vector3 (0.9f, -0.4f, 1.5f),
				new Vector3 (0.9f, 0.4f, 1.5f)
			}
		};
			
		/// <summary>
		/// Holds one layout, so only index 0 is valid in briefing mode.
		/// </summary>
		public static Vector3[][] threePlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.65f, -0.32f, -1.0f),
				new Vector3 (0.65f, 0.32f, -1.0f)
			}
		};
			
		/// <summary>
		/// Holds two layouts, indices 0 and 1. They differ only in how far forward the two outer
		/// players stand: 0.75 or 0.9 of the goal-to-goal distance.
		/// </summary>
		public static Vector3[][] threePlayerFormations = new Vector3[][]
		{
			new Vector3[] // team 21 first
			{ 
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.75f, -0.5f, -1.0f),
				new Vector3 (0.75f, 0.5f, -1.0f)
			},
		
			new Vector3[] // team 21 second
			{ 
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.9f, -0.5f, -1.0f),
				new Vector3 (0.9f, 0.5f, -1.0f)
			}
		};
			
		/// <summary>
		/// Holds one layout, so only index 0 is valid in briefing mode.
		/// </summary>
		public static Vector3[][] twoPlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.3f, 0.0f, 0.0f),
				new Vector3 (0.7f, 0.0f, -1.0f)
			}
		};
			
		/// <summary>
		/// Holds two layouts, indices 0 and 1, and both keep every player centred. The second moves
		/// both players forward: 0.35 and 0.9 instead of 0.25 and 0.8.
		/// </summary>
		public static Vector3[][] twoPlayerFormations = new Vector3[][]
		{
			new Vector3[]
			{ 
				new Vector3 (0.25f, 0.0f, 0.0f),
				new Vector3 (0.8f, 0.0f, -1.0f)
			},
				
			new Vector3[]
			{ 
				new Vector3 (0.35f, 0.0f, 0.0f),
				new Vector3 (0.9f, 0.0f, -1.0f)
			}
		};

		/// <summary>
		/// Holds one layout, so only index 0 is valid in briefing mode.
		/// </summary>
		public static Vector3[][] onePlayerFormationsForBriefing = new Vector3[][]
		{
			new Vector3[]{
				new Vector3 (0.45f, 0.0f, -1.0f)
			}
		};
			
		/// <summary>
		/// Holds two layouts, indices 0 and 1, which put the lone player centred at 0.75 or 0.9 of
		/// the way toward the opponent goal.
		/// </summary>
		public static Vector3[][] onePlayerFormations = new Vector3[][]
		{
			new Vector3[]
			{new Vector3 (0.75f, 0.0f, -1.0f)},

			new Vector3[]{
				new Vector3 (0.9f, 0.0f, -1.0f)
			}
		};

		/// <summary>
		/// Always uses the match tables, never the briefing ones. team.playerCount must therefore
		/// be a supported size, and team.formation must be a valid index into that size's table.
		/// The returned array has one position per formation entry, in the table's order.
		/// </summary>
		public static Vector3[] calculateTeamPlayerPositions (Team team)
		{
			// ortaNokta supplies the middle point. The lateral spread uses it together with the
			// left corner point, and the player height is derived from it. offenceCoef stretches
			// or shrinks how far up the pitch the whole layout sits.
			return calculateAllPlayerPositions (team.playerCount,
				team.formation,
				team.ball.transform.position,
				team.myKale.position,
				team.opponentKale.position,
				team.myLeftKornerPoint.position,
				team.myRightKornerPoint.position,
				team.ortaNokta.position,
				team.offenceCoef, false);
		}

		/// <summary>
		/// Returns the layout array stored in the table, not a copy. Writing into the result
		/// changes that formation for every later call, including position calculations.
		/// </summary>
		public static Vector3[] getFormationArray (int playerCount, int whichFormation)
		{
			// Stays null if playerCount matches none of the supported sizes below.
			Vector3[] targetFormation = null;

			// Only exact sizes are matched. A count such as 5, 7 or 10 falls through every branch.
			if (playerCount == 11) {
				targetFormation = elevenPlayerFormations [whichFormation];
			} else if (playerCount == 9) {
				targetFormation = ninePlayerFormations [whichFormation];
			} else if (playerCount == 6) {
				targetFormation = sixPlayerFormations [whichFormation];
			} else if (playerCount == 4) {
				targetFormation = fourPlayerFormations [whichFormation];
			} else if (playerCount == 3) {
				targetFormation = threePlayerFormations [whichFormation];
			} else if (playerCount == 2) {
				targetFormation = twoPlayerFormations [whichFormation];
			} else if (playerCount == 1) {
				targetFormation = onePlayerFormations [whichFormation];
			}

			// The result is null for an unsupported playerCount. An out-of-range whichFormation
			// throws IndexOutOfRangeException instead of returning null.
			return targetFormation;
		}

		/// <summary>
		/// First picks the layout for playerCount, taking it from either the match table or the
		/// briefing table. It then maps each normalized entry to a world position along the
		/// own-goal-to-opponent-goal axis and the left-to-middle axis. Output index i corresponds
		/// to layout entry i.
		/// </summary>
		public static Vector3[] calculateAllPlayerPositions (int playerCount,
                                                             int whichFormation,
                                                             Vector3 ballPosition,
                                                             Vector3 myKalePos,
                                                             Vector3 oppKalePos,
                                                             Vector3 leftPos,
                                                             Vector3 rightPos,
                                                             Vector3 middlePos,
                                                             float offenceCoeff,
                                                             bool isForBriefing)
		{
			// Stays null for an unsupported playerCount. The allocation below then throws
			// NullReferenceException when it reads Length.
			Vector3[] targetFormation = null;

			// Uses the same size branches as getFormationArray. Inside each branch, isForBriefing
			// chooses between the multi-layout match table and the single-layout briefing table.
			if (playerCount == 11) {
				// Match mode allows any index that is valid for this size's table.
				if (!isForBriefing) {
					targetFormation = elevenPlayerFormations [whichFormation];
				} else {
					// Briefing mode needs whichFormation to be 0 because the table has one entry.
					// The same rule applies to every briefing branch below.
					targetFormation = elevenPlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 9) {
				if (!isForBriefing) {
					targetFormation = ninePlayerFormations [whichFormation];
				} else {
					targetFormation = ninePlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 6) {
				if (!isForBriefing) {
					targetFormation = sixPlayerFormations [whichFormation];
				} else {
					targetFormation = sixPlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 4) {
				if (!isForBriefing) {
					targetFormation = fourPlayerFormations [whichFormation];
				} else {
					targetFormation = fourPlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 3) {
				if (!isForBriefing) {
					targetFormation = threePlayerFormations [whichFormation];
				} else {
					targetFormation = threePlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 2) {
				if (!isForBriefing) {
					targetFormation = twoPlayerFormations [whichFormation];
				} else {
					targetFormation = twoPlayerFormationsForBriefing [whichFormation];
				}
			} else if (playerCount == 1) {
				if (!isForBriefing) {
					targetFormation = onePlayerFormations [whichFormation];
				} else {
					targetFormation = onePlayerFormationsForBriefing [whichFormation];
				}
			}

			// The output has exactly as many positions as the chosen layout has entries. It does
			// not use playerCount for its length.
			Vector3[] allPlayerPositions = new Vector3[targetFormation.Length];

			// Full vector from the team's own goal to the opponent goal. Its x component scales
			// the forward placement, and the whole vector is used for the briefing height.
			Vector3 xDiff = oppKalePos - myKalePos;
			// Half-width vector from the left corner to the middle point. Only its z component is
			// read, so a layout y of -1 lands at the left corner's z and +1 lands at the mirrored
			// point on the far side.
			Vector3 zDiff = middlePos - leftPos;

			// Worked example: own goal at x -50, opponent goal at x 50, middle z 0, left corner z
			// -30. An entry (0.4, -0.8) with offenceCoeff 1 gives x = -50 + 100 * 0.4 = -10 and z
			// = 0 + 30 * -0.8 = -24. With offenceCoeff 1.5 the same entry moves forward to x 10.
			for (int i = 0; i < targetFormation.Length; i++) {
				// The entry's x is the forward fraction and its y is the sideways fraction. A team
				// attacking the other way gets a mirrored result with no sign handling, because
				// xDiff already points from its own goal to the opponent's.
				Vector3 ithPlayerFormationPos = targetFormation [i];

				// x value directs the player towards opp kale
				allPlayerPositions [i].x = myKalePos.x + (xDiff.x * ithPlayerFormationPos.x * offenceCoeff);

				// z value directs the player from left to right of my field
				allPlayerPositions [i].z = middlePos.z + (zDiff.z * ithPlayerFormationPos.y);

				// In match mode every player gets the same height, one unit above the middle
				// point.
				if (isForBriefing == false) {
					// y value places the player just above ground
					allPlayerPositions [i].y = middlePos.y + 1.0f;
				} else {
					// Briefing height is the y of the same interpolated point on the
					// own-goal-to-opponent-goal line. If the two goal positions differ in height,
					// each marker lies between them in proportion to its forward fraction and
					// offenceCoeff.
					allPlayerPositions [i].y = (myKalePos + (xDiff * ithPlayerFormationPos.x * offenceCoeff)).y;
				}
			}

			// Only x, y and z set above are returned. Nothing here is clamped, so an offenceCoeff
			// above 1 can place players beyond the opponent goal position.
			return allPlayerPositions;
		}

	}
}
