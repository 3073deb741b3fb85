namespace RensaVex{
	/// <summary>
	/// A team of the championship with its group standing: points, won, draw, lost, goals for (f)
	/// and against (a). A value type, filled in place in the manager's arrays.
	/// </summary>
	public struct ChampionShipTeam{
		public int id;
		public FootballTeam footballTeam;
		public int group;
		public int groupRank;
		public int pts;
		public int won;
		public int draw;
		public int lost;
		public int f;
		public int a;
	}
}
