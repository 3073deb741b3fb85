/*
 * Orders FootballTeam objects by comparing their longName strings with string.CompareTo.
 */
using System;
using System.Collections.Generic;

namespace RensaVex
{
	public class FootballTeamComparor : IComparer<FootballTeam>
	{

		public int Compare(FootballTeam x, FootballTeam y)
		{
			return x.longName.CompareTo(y.longName);
		}
		
		
	}

}
