namespace RensaVex{
	/// <summary>
	/// A team mate that a pass may go to: its index, distance, angle from the passer's forward,
	/// and whether it stands close to the opponent's goal.
	/// </summary>
	public struct AssistablePlayerData{
		public int index;
		public float distance;
		public float angle;
		public bool isCloseToOppKale;
	}
}
