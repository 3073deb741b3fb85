/*
 * Returns the index of the player nearest pos, optionally measured from a point ahead along each
 * player's movement, skipping excludeIndexs; the result is -1 when no player qualifies within
 * 10000.
 */
using UnityEngine;

namespace RensaVex
{
    public class FindTheNearestPlayerToThePoint
    {
        public FindTheNearestPlayerToThePoint()
        {
        }

        public static int find(IPlayer[] players, Vector3 pos, int[] excludeIndexs, bool considerPlayerVelocity)
        {
            float minDistance = 10000f;

            int index = -1;
            bool isToExclude = false;
            for (int i = 0; i < players.Length; i++)
            {
                isToExclude = false;
                // A null excludeIndexs excludes nobody.
                if (excludeIndexs != null)
                {
                    for (int j = 0; j < excludeIndexs.Length; j++)
                    {
                        if (excludeIndexs[j] == i)
                        {
                            isToExclude = true;
                            break;
                        }
                    }
                }
                if (isToExclude)
                {
                    continue;
                }
                Vector3 playerPos = players[i].getTransform().position;
                if (considerPlayerVelocity)
                {
                    // The projection moves at least 10 units along the movement direction, or the
                    // speed magnitude if that is larger: a speed of (3,0,0) shifts 10 along x and
                    // (0,0,15) shifts 15, while a zero speed normalizes to zero and leaves the
                    // position unchanged.
                    playerPos += players[i].getCurrentSpeed().normalized * Mathf.Max(10, players[i].getCurrentSpeed().magnitude);
                }

                float dist = Vector3.Distance(pos, playerPos);
                if (dist < minDistance)
                {
                    index = i;
                    minDistance = dist;

                }
            }
            return index;
        }
    }
}
