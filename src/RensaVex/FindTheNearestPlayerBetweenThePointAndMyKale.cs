/*
 * Returns the index of the player nearest pos, skipping excluded indexes, or -1 if no player lies
 * within 10000 units.
 */
using UnityEngine;

namespace RensaVex
{
    public class FindTheNearestPlayerBetweenThePointAndMyKale
    {
        public FindTheNearestPlayerBetweenThePointAndMyKale()
        {

        }

        public static int find(IPlayer[] players, Vector3 pos, Vector3 kalePos, int[] excludeIndexs, bool hasTheBall, float distanceCoeff)
        {
            float minDistance = 10000;

            int index = -1;
            for (int i = 0; i < players.Length; i++)
            {
                bool isToExclude = false;
                // excludeIndexs is read without a null check, so callers must pass an array, which
                // may be empty.
                for (int j = 0; j < excludeIndexs.Length; j++)
                {
                    if (excludeIndexs[j] == i)
                    {
                        isToExclude = true;
                        break;
                    }
                }
                if (isToExclude)
                {
                    continue;
                }
                // With hasTheBall true every player is considered; with false, only players whose
                // magnet does not hold the ball are considered.
                if (hasTheBall || players[i].getBallMagnet().isBallMine() == hasTheBall)
                {
                    float dist = Vector3.Distance(pos, players[i].getTransform().position);
                    // The strict comparison keeps the lower index when two distances are equal.
                    if (dist < minDistance)
                    {
                        index = i;
                        minDistance = dist;
                    }
                }
            }

            return index;
        }
    }
}
