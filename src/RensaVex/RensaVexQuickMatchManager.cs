/*
 * Computes quick-match results on a lazily created shared instance. It stores the scores and
 * multipliers for display, awards the cash, and reports the total score to the field's
 * leaderboard.
 */
using UnityEngine;
using JalderenUtils;

namespace RensaVex {
	public class RensaVexQuickMatchManager{

		public static RensaVexQuickMatchManager quickMatchManager;
		public int myMatchGoalScore;
		public int opponentMatchGoalScore;
		public int lastMatchCrashScore;
		public float lastMatchGoalDiff;
		public float lastMatchOpponentRankMultiplier;
		public int lastMatchVictoryMultiplier;
		public float lastFieldCashMultiplier;
		public int lastMatchTotalScore;
		public int lastMatchEarnedCash;

		public static RensaVexQuickMatchManager getInstance(){

			if (quickMatchManager == null) {
				quickMatchManager = new RensaVexQuickMatchManager ();
			}
			return quickMatchManager;
		}

		public void calcutateScoresAndEarnedCash(int crashScore, int myMatchGoalScore, int opponentMatchGoalScore, int myTeamPower, int oppTeamPower ){

			this.myMatchGoalScore = myMatchGoalScore;
			this.opponentMatchGoalScore = opponentMatchGoalScore;
			lastMatchCrashScore = crashScore;
			lastFieldCashMultiplier = RensaVexGameGlobals.getInstance ().selectedField.scoreMultiplier;

			if (myMatchGoalScore > opponentMatchGoalScore) {
				lastMatchVictoryMultiplier = 3;
			} else if (myMatchGoalScore == opponentMatchGoalScore) {
				lastMatchVictoryMultiplier = 2;
			} else {
				lastMatchVictoryMultiplier = 1;
			}

			// Example: crash 5000, goals 3-1, opponent power 12 and field multiplier 1.5. Goal
			// diff is max(1, 3/3) = 1, rank is max(1, 2) = 2 and victory is 3, so the total is
			// 30000. Cash is 100 + 45 = 145, doubled to 290 with the cash doubler.
			lastMatchGoalDiff = Mathf.Max (1f,(1f+ myMatchGoalScore - opponentMatchGoalScore) / 3f);
			// Float division: power 7 gives about 1.17, and any power up to 6 gives 1.
			lastMatchOpponentRankMultiplier = Mathf.Max (1f, oppTeamPower / 6f);
			lastMatchTotalScore = (int)(lastMatchCrashScore * lastMatchGoalDiff * lastMatchOpponentRankMultiplier * lastMatchVictoryMultiplier);
			// Every match pays at least 100 before any doubling.
			lastMatchEarnedCash = 100 + (int)(lastMatchTotalScore * lastFieldCashMultiplier / 1000);
			if (RensaVexGameGlobals.getInstance ().getCashDoublerProductPurchased ()) {
				lastMatchEarnedCash *= 2;
			}
			RensaVexGameGlobals.getInstance ().addCoinsToTotalCoins (lastMatchEarnedCash);
			JalderenSocialUtil.getInstance ().reportScore (lastMatchTotalScore, RensaVexGameGlobals.getInstance ().selectedField.androidScoreBoardNameQuickMatch);
		}
	}
}
