/*
 * Shifts a desired point toward the sides of nearby opponents. For each opponent whose position
 * plus current speed lies within fieldLength/8 of the player, the side point fieldLength/8 to that
 * opponent's right or left that is closer to pos is kept if it is no farther from pos than the
 * player is. The result is the average of the kept points, or pos itself when none are kept.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RensaVex
{
    public class FindMostAvailableEmptyAreaToThePoint
    {
        public FindMostAvailableEmptyAreaToThePoint()
        {
        }

        public static Vector3 find(IPlayer player, Team team, Vector3 pos)
        {
            List<Vector3> targets = new List<Vector3>();
            float minDistance = Vector3.Distance(player.getTransform().position, pos);
            for (int i = 0; i < team.opponentTeam.players.Length; i++)
            {
                Vector3 estimatedOppPlayerPos = (team.opponentTeam.players[i].getCurrentSpeed() * 1) + team.opponentTeam.players[i].getTransform().position;
                float dist = Vector3.Distance(player.getTransform().position, estimatedOppPlayerPos);
                if (dist > team.fieldLength / 8)
                {
                    continue;
                }
                // Side points use the opponent's current position and facing, not the projected
                // position; with fieldLength 80 they lie 10 units to either side.
                Vector3 right = team.opponentTeam.players[i].getTransform().position + ((team.opponentTeam.players[i].getTransform().right * (team.fieldLength / 8)));
                Vector3 left = team.opponentTeam.players[i].getTransform().position - ((team.opponentTeam.players[i].getTransform().right * (team.fieldLength / 8)));
                float distRight = Vector3.Distance(pos, right);
                float distLeft = Vector3.Distance(pos, left);
                if (distRight <= distLeft)
                {
                    if (distRight <= minDistance)
                    {
                        targets.Add(right);
                    }
                }
                else
                {
                    if (distLeft <= minDistance)
                    {
                        targets.Add(left);
                    }
                }

            }
            if (targets.Count == 0)
            {
                return pos;
            }
            Vector3 newTarget = Vector3.zero;
            foreach (Vector3 t in targets)
            {
                newTarget += t;
            }
            return newTarget / targets.Count;
        }
    }
}
