/*
 * Names seven match states, from initializing through goal and replay to round end.
 */
namespace RensaVex{
	public enum EGameStatus{
		INITIALIZING,
		STARTING,
		RUNNING,
		PAUSED,
		GOAL_SCORED,
		REPLAYING,
		ROUND_FINISHED
	}
}
