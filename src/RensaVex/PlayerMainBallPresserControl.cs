/*
 * Steers the main presser of a ball neither team holds. Teams without ball magnet capability aim
 * for a point just behind the ball, on the side away from the opponent goal, so that the ball is
 * pushed toward that goal. When the ball is nearer the own goal and the player is on the wrong
 * side of it, one of two helpers, chosen by pressPower, picks a point beside the ball instead.
 * Shortly after the opponent loses the ball near its own goal, a retreat point overrides all of
 * this.
 */
using UnityEngine;

namespace RensaVex
{
	public class PlayerMainBallPresserControl
	{
		public PlayerMainBallPresserControl ()
		{
		}

		public static void play (IPlayer player, Team playerTeam)
		{
			Vector3 finalPosition = playerTeam.ball.transform.position;
			
			// Players with a ball magnet keep the ball centre as their target, unless the retreat
			// override below applies.
			if (!player.getCapabilites().isBallMagnetAvailable) {
				if (Vector3.Distance (playerTeam.ball.transform.position, playerTeam.myKale.transform.position) <
				    Vector3.Distance (playerTeam.ball.transform.position, playerTeam.opponentKale.transform.position)) {

					// if ball is closer to my kale
					Vector3 difference = playerTeam.myKale.transform.position - playerTeam.ball.transform.position;
					difference.Normalize ();
					// Point three ball radii from the ball toward the own goal; a player nearer to
					// it than to the ball is already on the goal side.
					Vector3 pointFromBallToMyKale = playerTeam.ball.transform.position + difference * playerTeam.ball.ballRadius * 3;
					if (Vector3.Distance (player.getTransform ().position, pointFromBallToMyKale) < Vector3.Distance (player.getTransform ().position, playerTeam.ball.transform.position)) {
						Vector3 lineFromOpponentKale = playerTeam.ball.transform.position - playerTeam.opponentKale.position;
						lineFromOpponentKale.Normalize ();
						// Target lies ballRadius/3 + ballRadius*pressPower past the ball, opposite
						// the opponent goal; radius 0.5 and pressPower 0.6 put it about 0.47
						// behind the centre.
						finalPosition = playerTeam.ball.transform.position + lineFromOpponentKale * (playerTeam.ball.ballRadius / 3 + playerTeam.ball.ballRadius * playerTeam.getCapabilites().pressPower);
					} else if(playerTeam.getCapabilites().pressPower > 0.6) {
						finalPosition = actGoalKeeperAndAttackerBallBetweenKaleAndMeRealPhysicsMatchLOGICMAXIMO(player);
					} else {
						finalPosition = actGoalKeeperAndAttackerBallBetweenKaleAndMeRealPhysicsMatchLOGICNORMALO(player);
					}
					
				} else {
					Vector3 lineFromOpponentKale = playerTeam.ball.transform.position - playerTeam.opponentKale.position;
					lineFromOpponentKale.Normalize ();
					finalPosition = playerTeam.ball.transform.position + lineFromOpponentKale * (playerTeam.ball.ballRadius / 3 + playerTeam.ball.ballRadius * playerTeam.getCapabilites().pressPower);
				}
			}

			// if opponent had the ball recently and the ball is closer to the opponent kale than to my kale
			if(playerTeam.opponentTeam.teamHasTheBall == false && playerTeam.lastBallInMyTeamTime < playerTeam.opponentTeam.lastBallInMyTeamTime
			   && (Time.time - playerTeam.opponentTeam.lastBallInMyTeamTime) < (5f - 0.015f * playerTeam.teamPower)
			   && Vector3.Distance(playerTeam.ball.transform.position, playerTeam.myKale.transform.position) > Vector3.Distance(playerTeam.ball.transform.position, playerTeam.opponentKale.transform.position)) {
				
				// direct to me
				float distanceToMyKale = Vector3.Distance(player.getTransform().position, playerTeam.myKale.position);
				// The time window checked above is 5 - 0.015*teamPower seconds, e.g. 3.5 at power
				// 100. The target keeps the player's distance from its own goal but puts it on the
				// goal-to-ball line: with the goal at the origin, the ball at (10,0,0) and the
				// player 4 away, it is (4,0,0).
				Vector3 vectorFromMyKaleToBall = (playerTeam.ball.transform.position - playerTeam.myKale.position);
				Vector3 pointOnBallToMyKaleAndMyself = playerTeam.myKale.position + distanceToMyKale * vectorFromMyKaleToBall.normalized;
				
				GoToPosition.go(player, pointOnBallToMyKaleAndMyself);
				return;
			}
			
			GoToPosition.go (player, finalPosition);
		}
		
		/// <summary>
		/// Builds two points 2 units either side of the ball, perpendicular to the player-to-ball
		/// direction, and pulls each 1.3 units toward the player. It returns the one whose
		/// direction to the ball differs more in angle from the ball-to-own-goal direction.
		/// </summary>
		private static Vector3 actGoalKeeperAndAttackerBallBetweenKaleAndMeRealPhysicsMatchLOGICMAXIMO(IPlayer player) {
			Debug.Log ("XXX1111" + Time.time);
			
			Vector3 normalizedSideDirection = (player.getTeam ().ball.transform.position - player.getTransform ().position).normalized;
			
			normalizedSideDirection.y = 0;
			normalizedSideDirection = Quaternion.AngleAxis (90f, Vector3.up) * normalizedSideDirection;
			
			Vector3 ballLeftPoint = player.getTeam ().ball.transform.position - normalizedSideDirection * 2;
			Vector3 ballRightPoint = player.getTeam ().ball.transform.position + normalizedSideDirection * 2;
			
			Vector3 leftPlayerPoint = ballLeftPoint + (player.getTransform ().position - ballLeftPoint).normalized * 1.3f;
			Vector3 rightPlayerPoint = ballRightPoint + (player.getTransform ().position - ballRightPoint).normalized * 1.3f;
			
			
			Vector3 normalizedDirectionOfBallToLeft = (player.getTeam ().ball.transform.position - leftPlayerPoint).normalized;
			Vector3 normalizedDirectionOfBallToRight = (player.getTeam ().ball.transform.position - rightPlayerPoint).normalized;
			
			Vector3 normalizedDirectionOfBallToMyKale = (player.getTeam ().myKale.transform.position - player.getTeam ().ball.transform.position).normalized;
			
			if (Mathf.Abs (Vector3.Angle (normalizedDirectionOfBallToLeft, normalizedDirectionOfBallToMyKale)) >
				Mathf.Abs (Vector3.Angle (normalizedDirectionOfBallToRight, normalizedDirectionOfBallToMyKale))) {
				return leftPlayerPoint;
			} else
				return rightPlayerPoint;
		}
		
		/// <summary>
		/// Takes points 0.5 units from the ball toward the left and right ends of the own goal and
		/// returns the one nearer the player.
		/// </summary>
		private static Vector3 actGoalKeeperAndAttackerBallBetweenKaleAndMeRealPhysicsMatchLOGICNORMALO(IPlayer player) {
			Debug.Log ("XXX2222" + Time.time);
			
			Vector3 hisDirectionOfKale = player.getTeam ().myKaleLeft.position - player.getTeam ().ball.transform.position;
			hisDirectionOfKale.Normalize ();
			
			Vector3 ballLeftPoint = player.getTeam ().ball.transform.position + hisDirectionOfKale * 0.5f;
			
			hisDirectionOfKale = player.getTeam ().myKaleRight.position - player.getTeam ().ball.transform.position;
			hisDirectionOfKale.Normalize ();
			Vector3 ballRightPoint = player.getTeam ().ball.transform.position + hisDirectionOfKale * 0.5f;
			
			if (Vector3.Distance(player.getTransform().position, ballLeftPoint) < Vector3.Distance(player.getTransform().position, ballRightPoint)) {
				return ballLeftPoint;
			} else {
				return ballRightPoint;
			}
		}
	}
}
