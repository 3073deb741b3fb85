/*
 * Decides whether a player shoots at the opponent kale and, if so, kicks. It returns false when
 * the ball is beyond fieldLength divided by shootDistanceFieldRatio or when the blended aim stays
 * outside the accuracy angle, and true in every other case, including when no shot is taken. A
 * shot is considered at most once every two seconds by a random draw, and it is kicked low when no
 * player stands near the shot line and lofted otherwise.
 */
using UnityEngine;

namespace RensaVex
{
    public class ShootControl
    {
        public ShootControl()
        {
        }

        public static bool doControlAndShootIfAvailable(IPlayer player, Team playerTeam)
        {

            float distance = Vector3.Distance(playerTeam.ball.transform.position, playerTeam.opponentKale.position);


            // For example, fieldLength 100 and a ratio of 4 allow shots from up to 25 units.
            float maxShootDistance = playerTeam.fieldLength / playerTeam.getCapabilites().shootDistanceFieldRatio;
            if (distance > maxShootDistance)
            {
                return false;
            }

            Vector3 shootDirection = player.getShootForwardDirection();

            Vector3 targetDir = (playerTeam.opponentKale.position - playerTeam.ball.transform.position).normalized;

            float angle = Vector3.Angle(shootDirection, targetDir);
            // An aim more than MAX_SHOOT_PASS_ANGLE off skips all shooting but still returns true.
            if (angle < PlayerCapabilityCoefficients.MAX_SHOOT_PASS_ANGLE)
            {
                // The weight grows with the miss angle: 10 degrees with shootAccuraccy 2 gives 4,
                // pulling the direction four fifths of the way toward the kale before normalizing.
                float coefficientAccuraccy = angle * player.getCapabilites().shootAccuraccy / 5;

                shootDirection = ((targetDir * coefficientAccuraccy + shootDirection) / (coefficientAccuraccy + 1)).normalized;

                float diff = 0;
                Vector3 estimatedBallPos = playerTeam.ball.transform.position + shootDirection * distance;
                // diff is how far the kale point sits above where a straight ball would arrive,
                // measured from the ball.
                diff = playerTeam.opponentKale.position.y - estimatedBallPos.y;


                if (Vector3.Angle(shootDirection, targetDir) > player.getCapabilites().shootPassAccuracyAngle)
                {
                    return false;
                }


                bool isToShoot = false;

                // Within 2 seconds of the last draw isToShoot stays false, so the random chance is
                // rolled at most once every 2 seconds per player.
                if (Time.time - player.getLastIsToShootCheckedTime() > 2)
                {
                    isToShoot = Random.value < playerTeam.getCapabilites().shootRandomVal;
                    player.setLastIsToShootCheckedTime(Time.time);
                }



                if (isToShoot)
                {
                    bool isForwardOpen = true;

                    // Any opponent, or any teammate other than a ball holder, within
                    // angleForForwardOpen of the shot direction marks the forward as blocked;
                    // these angles use full 3D directions.
                    for (int i = 0; i < playerTeam.opponentTeam.players.Length; i++)
                    {
                        Vector3 oppPlayerDirectionFromMyPlayer = playerTeam.opponentTeam.players[i].getTransform().position - player.getTransform().position;
                        oppPlayerDirectionFromMyPlayer.Normalize();

                        float angleForForward = Vector3.Angle(shootDirection, oppPlayerDirectionFromMyPlayer);
                        if (angleForForward < playerTeam.getCapabilites().angleForForwardOpen)
                        {
                            isForwardOpen = false;
                            break;
                        }
                    }
                    for (int i = 0; i < playerTeam.players.Length; i++)
                    {
                        if (playerTeam.players[i].getBallMagnet().isBallMine())
                        {
                            continue;
                        }
                        Vector3 playerDirectionFromMyPlayer = playerTeam.players[i].getTransform().position - player.getTransform().position;
                        playerDirectionFromMyPlayer.Normalize();

                        float angleForForward = Vector3.Angle(shootDirection, playerDirectionFromMyPlayer);
                        if (angleForForward < playerTeam.getCapabilites().angleForForwardOpen)
                        {
                            isForwardOpen = false;
                            break;
                        }
                    }
                    if (isForwardOpen)
                    {
                        // An open shot is a low ball, raised by up to 0.7 when the kale point is
                        // higher, e.g. a diff of 2.5 adds 0.35.
                        float heightShootPower = 0.1f;
                        if (diff > 0)
                        {
                            heightShootPower += 0.7f * Mathf.Min(1, diff / 5);
                        }

                        float shootPower = player.getCapabilites().shootPower;

                        if (Random.value > player.getTeam().aggresivity)
                        {
                            shootPower -= 0.2f * Random.value;
                            heightShootPower -= 0.05f * Random.value;
                        }

                        player.shootBall(shootDirection, distance, shootPower, heightShootPower);
                    }
                    else
                    {
                        // A blocked shot is lofted by distance, e.g. 60 units gives 0.1 + 0.2 =
                        // 0.3, and can lose more power at random.
                        float heightShootPower = 0.1f + Mathf.Min(0.4f, 0.4f * (distance / 120));
                        if (diff > 0)
                        {
                            heightShootPower += 0.3f * Mathf.Min(1, diff / 5);
                        }
                        float shootPower = player.getCapabilites().shootPower;
                        if (Random.value > player.getTeam().aggresivity)
                        {
                            shootPower -= 0.3f * Random.value;
                            heightShootPower -= 0.1f * Random.value;
                        }

                        player.shootBall(shootDirection, distance, shootPower, heightShootPower);
                    }
                }
            }

            return true;



        }
    }
}
