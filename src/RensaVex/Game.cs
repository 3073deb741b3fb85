/*
 * Holds a match's status, type, elapsed time, goal state and round counters as plain fields; the
 * constructor sets the round length from halfTime, replacing the default of 90.
 */
using UnityEngine;

namespace RensaVex{
	public class Game{
		public EGameStatus status;
		public EGameType type;
		public float totalTimePassed;
		public bool isGoalScored;
		public float goalScoredTime;
		public int round = 1;
		public float roundInterval = 90f;
		public int maxRound = 2;

		public Game(EGameStatus gameStatus, EGameType gameType, float halfTime){
			status = gameStatus;
			type = gameType;
			roundInterval = halfTime;
		}
	}
}
