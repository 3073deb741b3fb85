/*
 * Tries to pass from player to assistPlayer by aiming at the receiver's position led by a third of
 * its speed. The player's shoot direction is blended toward that target, and the pass is dropped
 * if the result stays outside the player's accuracy angle. A selected player only flags the
 * receiver as a potential receiver, while any other player may kick, choosing a low or lofted ball
 * depending on whether an opponent stands in the lane.
 */
using UnityEngine;

namespace RensaVex
{
    public class GiveAssistToPlayer
    {
        public GiveAssistToPlayer()
        {

        }

        public static void assist(IPlayer player, IPlayer assistPlayer, Team playerTeam, Vector3 oppTeamKalePos, Ball ball)
        {
            // The player's own target position is overwritten with the receiver's lead point, and
            // later steps read it back through getTargetPosition.
            player.setTargetPosition(assistPlayer.getTransform().position + assistPlayer.getCurrentSpeed() / 3);



            float dist = Vector3.Distance(player.getTargetPosition(), player.getTransform().position);

            Vector3 shootDirection = player.getShootForwardDirection();

            Vector3 targetDir = (player.getTargetPosition() - playerTeam.ball.transform.position).normalized;



            float angle = Vector3.Angle(shootDirection, targetDir);
            if (angle < PlayerCapabilityCoefficients.MAX_PASS_ANGLE)
            {

                // The blending weight grows with the miss angle: an angle of 20 with
                // shootAccuraccy 1 gives a weight of 4, so the new direction is four fifths target
                // and one fifth current facing before normalizing.
                float tempCoeff = angle * player.getCapabilites().shootAccuraccy / 5;

                shootDirection = (((targetDir * tempCoeff) + shootDirection) / (tempCoeff + 1)).normalized;
                if (Vector3.Angle(shootDirection, targetDir) > player.getCapabilites().shootPassAccuracyAngle)
                {
                    return;
                }

                float diff = 0;
                Vector3 estimatedBallPos = player.getTransform().position + shootDirection * dist;
                // diff is positive when the receiver point is higher than where a straight ball
                // from the player would arrive, and it raises the loft below.
                diff = player.getTargetPosition().y - estimatedBallPos.y;

                if (player.isSelectedPlayer())
                {
                    if (angle < PlayerCapabilityCoefficients.MAX_SHOOT_PASS_ANGLE / 1.5f)
                    {
                        assistPlayer.setPotentialBallAssistedToMe(true);
                    }
                    else
                    {
                        assistPlayer.setPotentialBallAssistedToMe(false);
                    }
                }
                else
                {
                    Vector3 myKaleDiloc = playerTeam.myKale.position - player.getTransform().position;
                    myKaleDiloc.y = 0;
                    float myKaleDirAndThisDir = Vector3.Angle(shootDirection, myKaleDiloc.normalized);
                    // Passes pointing within half of MAX_PASS_ANGLE of the own kale are skipped
                    // when teamPower exceeds a random threshold between 10 and 15.
                    if (myKaleDirAndThisDir < PlayerCapabilityCoefficients.MAX_PASS_ANGLE / 2 && playerTeam.teamPower > 15 - (int)(5 * Random.value))
                    {
                        return;
                    }

                    float distToTargetPlayer = Vector3.Distance(player.getTargetPosition(), player.getTransform().position);

                    bool cover = false;
                    // An opponent nearer than the receiver and within 25 degrees of the pass
                    // direction on the ground plane counts as covering the lane.
                    for (int i = 0; i < playerTeam.opponentTeam.players.Length; i++)
                    {
                        float distBetweenPlayerAndOpp = Vector3.Distance(playerTeam.opponentTeam.players[i].getTransform().position, player.getTransform().position);
                        if (distBetweenPlayerAndOpp < distToTargetPlayer)
                        {
                            Vector3 diloc = playerTeam.opponentTeam.players[i].getTransform().position - player.getTransform().position;
                            diloc.y = 0;
                            if (Vector3.Angle(shootDirection, diloc.normalized) < 25)
                            {
                                cover = true;
                                break;
                            }
                        }
                    }

                    assistPlayer.setBallAssistedToMe(true);
                    assistPlayer.setBallAssistedTime(Time.time);
                    ball.isBallInAssitedState = true;
                    float shootPower = player.getCapabilites().shootPower;
                    if (cover)
                    {
                        // For a lofted pass, height grows with distance up to 0.5, e.g. 50 units
                        // gives 0.1 + 0.2 = 0.3, plus up to 0.3 more for a higher target.
                        float heightShootPower = 0.1f + Mathf.Min(0.4f, 0.4f * (distToTargetPlayer / 100));
                        if (diff > 0)
                        {
                            heightShootPower += 0.3f * Mathf.Min(1, diff / 5);
                        }
                        // A Random.value above aggresivity weakens the kick, so a higher
                        // aggresivity makes a power loss less likely.
                        if (Random.value > player.getTeam().aggresivity)
                        {
                            shootPower -= 0.1f * Random.value;
                            heightShootPower -= 0.1f * Random.value;
                        }
                        player.shootBall(shootDirection, distToTargetPlayer, shootPower, heightShootPower);
                    }
                    else
                    {
                        float heightShootPower = 0.1f;
                        if (diff > 0)
                        {
                            heightShootPower += 0.7f * Mathf.Min(1, diff / 5);
                        }
                        if (Random.value > player.getTeam().aggresivity)
                        {
                            shootPower -= 0.1f * Random.value;
                            heightShootPower -= 0.05f * Random.value;
                        }
                        player.shootBall(shootDirection, distToTargetPlayer, shootPower, heightShootPower);
                    }
                }

            }
        }
    }
}
