/*
 * Places a player between the ball-holding opponent and the own kale, closes the gap the longer
 * the opponent keeps the ball, and fires nitro when the player already faces its target.
 */
using UnityEngine;

namespace RensaVex
{
    public class PressToTheOpponentHastheBall
    {
        public PressToTheOpponentHastheBall()
        {
        }

        public static void press(IPlayer player, IPlayer oppPlayer, Team playerTeam)
        {
            float dist = playerTeam.fieldLength / 4;

            // The gap equals a quarter of the opponent's distance to the own kale, e.g. an
            // opponent 40 away gives 10.
            dist *= Vector3.Distance(oppPlayer.getTransform().position, playerTeam.myKale.position) / playerTeam.fieldLength;

            float ballMineTime =Time.time - oppPlayer.getBallMagnet().getBallMineStartTime();
            // With teamPower 10 and aggresivity 0.5 the holder is allowed 9 seconds and the wait
            // is 6, so at 12 seconds the gap halves and from 15 seconds it is zero; before the
            // limit, a long time since the team last had the ball shrinks the gap to 0.01.
            float checkLimitTimeToAllow = 15 - (playerTeam.teamPower * 0.3f + playerTeam.aggresivity * 6);
            if (ballMineTime > checkLimitTimeToAllow)
            {
                float allowWaitTime = 10 - (playerTeam.teamPower * 0.3f + playerTeam.aggresivity * 2);
                dist *= Mathf.Max(0, (checkLimitTimeToAllow + allowWaitTime - ballMineTime) / allowWaitTime);
            }else if(Time.time - playerTeam.lastBallInMyTeamTime > playerTeam.farestSecondsToAttackToBallAfterLosingTheBall){
                dist = 0.01f;
            }

            Vector3 nDir = (playerTeam.myKale.position - oppPlayer.getTransform().position);
            nDir.Normalize();
            player.setTargetPosition(oppPlayer.getTransform().position + (dist * nDir));

            Vector3 targetDir = player.getTargetPosition() - player.getTransform().position;
            targetDir.y = 0;
            targetDir.Normalize();
            Vector3 playerDirection = player.getTransform().forward;
            playerDirection.y = 0;
            playerDirection.Normalize();
            float angle = Vector3.Angle(playerDirection, targetDir);
            // Nitro needs a ground-plane angle under 4 degrees minus up to 2 for team power, an
            // aggresivity above 0.3, and a per-second random draw above a power-scaled threshold.
            if (angle < 4 - (2f *playerTeam.teamPower / (1f*FootballTeam.MAX_TEAM_POWER)) && playerTeam.aggresivity > 0.3f && player.getRandomValueForOneSecond() > 0.7f-0.5f *playerTeam.teamPower / (1f*FootballTeam.MAX_TEAM_POWER))
            {
                player.nitro();
            }
        }
    }
}
