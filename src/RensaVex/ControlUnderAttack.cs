/*
 * Reports whether any opponent will come within a given distance of the player, with both
 * positions projected by adding their current speed vectors.
 */
using UnityEngine;

namespace RensaVex
{
    public class ControlUnderAttack
    {
        public ControlUnderAttack()
        {
        }

        public static bool doControl(IPlayer player, Team playerTeam, float distanceToCheck)
        {
            Vector3 estimatedPlayerPos = player.getTransform().position;
            estimatedPlayerPos += player.getCurrentSpeed();

            for (int i = 0; i < playerTeam.opponentTeam.players.Length; i++)
            {
                Vector3 estimatedOppPlayerPos = playerTeam.opponentTeam.players[i].getTransform().position;
                estimatedOppPlayerPos += playerTeam.opponentTeam.players[i].getCurrentSpeed();
                // The first opponent projected closer than distanceToCheck returns true at once,
                // e.g. a gap of 3 against 4; an empty opponent list gives false.
                if (distanceToCheck > Vector3.Distance(estimatedPlayerPos, estimatedOppPlayerPos))
                {
                    return true;
                }
            }


            return false;


        }


    }
}
