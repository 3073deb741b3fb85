/*
 * AI team tuning values that scale linearly with team power. The factory caps power at
 * FootballTeam.MAX_TEAM_POWER and sets each field to a base plus a slope times power / MAX, so a
 * value runs from its base at zero power to base plus slope at full power. Some slopes are
 * negative and fall with power. Field defaults apply only to instances created with new directly.
 */
using UnityEngine;

namespace RensaVex {

	public class TeamCapabilityCoefficients {
		public float tryToShootDuration = 3;
		public float tryToPassDuration = 10;
		public float underAttackDistance = 5;
		public float shootDistanceFieldRatio = 3;
		public float shootRandomVal = 0.85f;
		public float angleForForwardOpen = 1.8f;
		public float minOppDistanceToAssistPlayer = 8;
		public float minAssistPlayerDistanceToMe = 5;
		public float pressPower = 0.9f;
		public float ballAssistCatchDistance = 6.5f;

		public float angleDeltaForAssistPlayer = 4;
		
		public static TeamCapabilityCoefficients initializeTeamCapabilityCoefficientsWithTeamPower(int intTeamPower) {
			// teamPower is a float, so the ratio below does not truncate. With no lower clamp, a
			// negative power extrapolates past the bases.
			float teamPower = Mathf.Min(intTeamPower, FootballTeam.MAX_TEAM_POWER);
			TeamCapabilityCoefficients ans = new TeamCapabilityCoefficients();
			// At half of MAX: shoot duration 2.5, pass duration 8.5, underAttackDistance 7,
			// shootDistanceFieldRatio 3.75, and pressPower 0.55.
			ans.tryToShootDuration = 1 + 3f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.tryToPassDuration = 7 + 3 * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.underAttackDistance = 4 + 6f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.shootDistanceFieldRatio = 5 - 2.5f* (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.shootRandomVal = 0.2f + 0.55f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.angleForForwardOpen = 4f + 2.3f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.minOppDistanceToAssistPlayer = 8 - 4f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.minAssistPlayerDistanceToMe = 5 + 2f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.pressPower = 0.2f + 0.7f * (teamPower / FootballTeam.MAX_TEAM_POWER);
			ans.ballAssistCatchDistance = 4.5f + 3.5f* (teamPower / FootballTeam.MAX_TEAM_POWER);
			
			return ans;
		}
	}
}
