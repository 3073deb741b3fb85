/*
 * Sets a player's target position to the given point and does nothing more.
 */
using UnityEngine;

namespace RensaVex
{
    public class GoToPosition 
    {
        public GoToPosition()
        {
        }
        public static void go(IPlayer player, Vector3 pos)
        {
            player.setTargetPosition(pos);
        }
    }
}
