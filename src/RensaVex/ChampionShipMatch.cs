namespace RensaVex{
	/// <summary>
	/// A championship match; status is 0 while unplayed and 1 once played. A value type, filled in
	/// place in the manager's arrays.
	/// </summary>
	public struct ChampionShipMatch{
		public ChampionShipTeam team1;
		public ChampionShipTeam team2;
		public int team1Score;
		public int team2Score;
		public int whichDay;
		public int whichGroup;
		public int status;
	}
}
