/*
 * Names whether a team is attacking or defending.
 */
namespace RensaVex{
	public enum ETeamGameStatus{
		OFFENCE,
		DEFENCE
	}
}
