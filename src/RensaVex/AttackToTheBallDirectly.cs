/*
 * Steers one player toward the ball or, when a given opponent holds it, toward a point beside and
 * ahead of that opponent, remembering the chosen side on the player.
 */
using UnityEngine;

namespace RensaVex
{
    public class AttackToTheBallDirectly
    {
        public AttackToTheBallDirectly()
        {
        }

        /// <summary>
        /// The target starts at the ball plus half its velocity, e.g. a ball at (10,0,0) moving at
        /// (4,0,0) gives (12,0,0); a null opponent ends the call there.
        /// </summary>
        public static void attack(IPlayer player, IPlayer oppPlayer, Vector3 ballPosition, Rigidbody ballRigidbody)
        {
            player.setTargetPosition(ballPosition + ballRigidbody.velocity / 2);

            if (oppPlayer == null)
            {
                return;
            }

            if (oppPlayer.getBallMagnet().isBallMine())
            {
                // Within two seconds of a side being chosen, the player heads 3 ahead and 2 to the
                // stored side of the opponent; a value of 0.5 or more means the opponent's right.
                if (Time.time - player.getBallChaseDirectionSetTime() < 2)
                {
                    if (player.getChaseDirection() >= 0.5)
                    {
                        player.setTargetPosition(oppPlayer.getTransform().position + oppPlayer.getTransform().forward * 3 + oppPlayer.getTransform().right * 2);
                    }
                    else
                    {
                        player.setTargetPosition(oppPlayer.getTransform().position + oppPlayer.getTransform().forward * 3 - oppPlayer.getTransform().right * 2);
                    }
                }
                else
                {
                    float oppAngle = Vector3.Angle(oppPlayer.getTransform().forward, player.getTransform().forward);

                    Vector3 directionToBall = ballPosition - player.getTransform().position;
                    directionToBall.Normalize();
                    float myAngleToBall = Vector3.Angle(directionToBall, player.getTransform().forward);
                    // A new random side is drawn only when both players face the same way within 5
                    // degrees and the player faces the ball within 5 degrees; otherwise the
                    // ball-lead target stays.
                    if (oppAngle < 5 && myAngleToBall < 5)
                    {
                        player.setChaseDirection(Random.value);
                        if (player.getChaseDirection() >= 0.5)
                        {
                            player.setTargetPosition(oppPlayer.getTransform().position + oppPlayer.getTransform().forward * 2 + oppPlayer.getTransform().right * 3);
                        }
                        else
                        {
                            player.setTargetPosition(oppPlayer.getTransform().position + oppPlayer.getTransform().forward * 2 - oppPlayer.getTransform().right * 3);
                        }
                        player.setBallChaseDirectionSetTime(Time.time);
                    }
                }
            }
        }
    }
}
