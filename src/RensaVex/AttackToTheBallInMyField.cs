/*
 * Places a player on the line from the ball toward its own kale, standing 3.7 units off when the
 * ball is more than 33 from the kale and 0.5 units off when it is closer.
 */
using UnityEngine;

namespace RensaVex
{
    public class AttackToTheBallInMyField
    {

        public AttackToTheBallInMyField()
        {
        }

        public static void attackToTheBallInMyField(IPlayer player, Vector3 myTeamKalePos, Transform ball)
        {
            if (Vector3.Distance(ball.position, myTeamKalePos) > 33)
            {
                Vector3 nDir = (myTeamKalePos - ball.position);
                nDir.Normalize();
                player.setTargetPosition(ball.position + nDir * 3.7f);
            }
            else
            {
                Vector3 nDir = (myTeamKalePos - ball.position);
                nDir.Normalize();
                player.setTargetPosition(ball.position + nDir * 0.5f);
            }
        }
    }
}
