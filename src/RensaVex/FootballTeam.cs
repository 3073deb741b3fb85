/*
 * Holds one team's data: ids, flag, names, power, world rank, player types and colours, and
 * formation, with a shared static MAX_TEAM_POWER of 20.
 */
using UnityEngine;

namespace RensaVex {
  public struct FootballTeam {
    public int id;
    public int flagId;
    public string longName;
    public string shortName;
    public int power;
    public int worldRank;

    public EPlayerType[] playerTypes;
    public EPlayerColor[] preferedPlayerColors;
    public EPlayerColor selectedPlayerColor;
    public int formation;

    public static int MAX_TEAM_POWER = 20;
  }
}
