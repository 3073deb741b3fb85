// The AI helpers that nothing in the game calls, each run through its own code on the teams of a
// quick match started as the game starts one. No frame runs between a helper and the reading of
// what it set, so the teams' own AI does not overwrite it.
using System.Linq;
using RensaVex;
using UnityEngine;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class AiHelperTests
    {
        /// <summary>
        /// Passes when the two points lie within 0.001 units, so points recomputed here from the
        /// same inputs pass despite float rounding; on failure the message prints both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);

        [Fact]
        public void OldPositionGeneratorGivesEachPlayerItsFormationSpotOnItsOwnHalf()
        {
            Boot();
            GameController gc = MatchTests.StartMatch(7, 60);
            foreach (Team t in new[] { gc.myTeamAI.getTeam(), gc.oppTeamAI.getTeam() })
            {
                Vector3[] positions = AIPositionGeneratorOLD.calculateTeamPlayerPositions(t);
                Vector2[] formation = AIPositionGeneratorOLD.sixPlayerFormations[t.formation];
                Assert.Equal(6, positions.Length);
                for (int i = 0; i < positions.Length; i++)
                {
                    // x: the slot's share of the goal-to-goal length times offenceCoef; z: its
                    // share of the half width
                    float x = t.myKale.position.x + (t.opponentKale.position.x - t.myKale.position.x) * formation[i].x * t.offenceCoef;
                    // The slot's y scales the distance from the centre spot to our left corner.
                    // For instance, a centre at z 0, a left corner at z -20 and y 0.5 give z = 0 +
                    // 20 × 0.5 = 10.
                    float z = t.ortaNokta.position.z + (t.ortaNokta.position.z - t.myLeftKornerPoint.position.z) * formation[i].y;
                    // The expected height is the centre spot's plus 1. With our goal at x -50,
                    // theirs at 50, slot x 0.3 and offenceCoef 0.5, x = -50 + 100 × 0.3 × 0.5 =
                    // -35.
                    Near(new Vector3(x, t.ortaNokta.position.y + 1, z), positions[i]);
                    // The x has the sign of our goal's x and a smaller size, so the spot lies on
                    // our half, short of our goal.
                    Assert.True(positions[i].x * t.myKale.position.x > 0 && Mathf.Abs(positions[i].x) < Mathf.Abs(t.myKale.position.x));
                    Assert.True(Mathf.Abs(positions[i].z) < Mathf.Abs(t.myRightKornerPoint.position.z));
                }
                // Slot 0 is farthest from the centre line, which on our half means deepest toward
                // our own goal.
                Assert.Equal(positions.Max(p => Mathf.Abs(p.x)), Mathf.Abs(positions[0].x));
            }
            // in every nine-player formation each player has a spot of its own
            Team m = gc.myTeamAI.getTeam();
            // Distinct compares vectors exactly, so any two slots sharing a spot would drop the
            // count below 9.
            for (int f = 0; f < AIPositionGeneratorOLD.ninePlayerFormations.Length; f++)
                Assert.Equal(9, AIPositionGeneratorOLD.calculateAllPlayerPositions(9, f, m.ball.transform.position, m.myKale.position, m.opponentKale.position,
                    m.myLeftKornerPoint.position, m.myRightKornerPoint.position, m.ortaNokta.position, m.offenceCoef, false).Distinct().Count());
        }

        [Fact]
        public void DefenceSendsTheNearestOutfieldCarsAndARecentPassReceiverAtTheBallAndTheRestToFormationSpots()
        {
            Boot();
            GameController gc = MatchTests.StartMatch(7, 60);
            Engine.Run(4); // past 4 s of game time: now only the pass's own time lets a receiver chase
            Team t = gc.oppTeamAI.getTeam();
            foreach (IPlayer p in t.players) p.getTransform().GetComponent<Rigidbody>().velocity = Vector3.zero;
            // beside the keeper, whom the search skips: its exclude list starts filled with zeros
            gc.ball.transform.position = t.players[0].getTransform().position + new Vector3(3, 2, 0);
            // Half a second of this velocity is (2, 0, 1), which is the lead offset on the next
            // line.
            gc.ball.GetComponent<Rigidbody>().velocity = new Vector3(4, 0, 2);
            Vector3 lead = gc.ball.transform.position + new Vector3(2, 0, 1);
            // Outfield indexes 1 to 5 only, nearest the ball first.
            int[] outfield = Enumerable.Range(1, 5).OrderBy(i => Vector3.Distance(t.players[i].getTransform().position, gc.ball.transform.position)).ToArray();
            // The farthest outfield car is made the receiver, so only the pass flags can send it
            // at the ball.
            int receiver = outfield[4];
            t.players[receiver].setBallAssistedToMe(true);
            // Stamped with the current time, so the pass is fresh when the helpers run in this
            // same frame.
            t.players[receiver].setBallAssistedTime(Time.time);
            // The six-player spots of formation 0 around the ball are the expected target for
            // every car not sent at the ball, the keeper included.
            Vector3[] spots = AIPositionGenerator.calculateAllPlayerPositions(6, 0, gc.ball.transform.position, t.myKale.position, t.opponentKale.position,
                t.myLeftKornerPoint.position, t.myRightKornerPoint.position, t.ortaNokta.position, t.offenceCoef, false);

            // The argument after the centre spot is 2 here and 1 below; the assertions expect that
            // many of the nearest outfield cars, plus the receiver, at the lead point.
            DefenceByFormation.defence(t.players, t.opponentTeam.players, gc.ball.transform, t.myKale.position, t.opponentKale.position,
                t.myLeftKornerPoint.position, t.myRightKornerPoint.position, t.ortaNokta.position, 2, -1, t.offenceCoef, t.fieldLength, t.teamPower);
            for (int i = 0; i < 6; i++)
                Near(i == outfield[0] || i == outfield[1] || i == receiver ? lead : spots[i], t.players[i].getTargetPosition());

            DefenceOneToOne.defence(t.players, t.opponentTeam.players, gc.ball.transform, t.myKale.position, t.opponentKale.position,
                t.myLeftKornerPoint.position, t.myRightKornerPoint.position, t.ortaNokta.position, 1, -1, t.offenceCoef, t.fieldLength, t.teamPower);
            for (int i = 0; i < 6; i++)
                Near(i == outfield[0] || i == receiver ? lead : spots[i], t.players[i].getTargetPosition());
        }

        [Fact]
        public void AttackToTheBallDirectlyLeadsTheLooseBallAndFlanksAnOpponentWhoHoldsIt()
        {
            Boot();
            GameController gc = MatchTests.StartMatch(5, 60);
            IPlayer chaser = gc.oppTeamAI.getTeam().players[1], holder = gc.myTeamAI.getTeam().players[1];
            Rigidbody ballBody = gc.ball.GetComponent<Rigidbody>();
            Vector3 lead = gc.ball.transform.position + ballBody.velocity / 2;

            // The holder has not got the ball yet, so the chaser is expected to aim half a second
            // of ball travel ahead.
            AttackToTheBallDirectly.attack(chaser, holder, gc.ball.transform.position, ballBody);
            Near(lead, chaser.getTargetPosition());

            // Once the holder owns the ball, the helper is expected to flank it rather than lead
            // the ball.
            holder.getBallMagnet().setIsBallMine(true);
            AttackToTheBallDirectly.attack(chaser, holder, gc.ball.transform.position, ballBody);
            // the car keeps no chase side (its set time and direction read 0), so in the first 2 s
            // it takes the point ahead and to the left of the holder
            Transform h = holder.getTransform();
            Near(h.position + h.forward * 3 - h.right * 2, chaser.getTargetPosition());
        }

        [Fact]
        public void AttackToTheBallInMyFieldStandsOnTheLineToOurGoalCloserToTheBallWhenItIsNearTheGoal()
        {
            Boot();
            GameController gc = MatchTests.StartMatch(7, 60);
            Team t = gc.oppTeamAI.getTeam();
            IPlayer player = t.players[2];
            Transform ball = gc.ball.transform;

            // The ball starts more than 33 units from our goal, as the next line checks, and the
            // player is expected 3.7 units from it toward the goal.
            AttackToTheBallInMyField.attackToTheBallInMyField(player, t.myKale.position, ball);
            Assert.True(Vector3.Distance(ball.position, t.myKale.position) > 33);
            Near(ball.position + (t.myKale.position - ball.position).normalized * 3.7f, player.getTargetPosition());

            // This puts the ball √(20² + 8²) = √464, about 21.5 units, from the goal, and the
            // expected gap to the ball shrinks to 0.5.
            ball.position = t.myKale.position + new Vector3(20, 0, 8);
            AttackToTheBallInMyField.attackToTheBallInMyField(player, t.myKale.position, ball);
            Near(ball.position + (t.myKale.position - ball.position).normalized * 0.5f, player.getTargetPosition());
        }

        [Fact]
        public void FindTheNearestPlayerBetweenThePointAndEitherKaleGivesTheNearestIndexNotExcludedAndNotHoldingTheBall()
        {
            Boot();
            GameController gc = MatchTests.StartMatch(7, 60);
            Team t = gc.myTeamAI.getTeam();
            Vector3 point = new Vector3(10, 1, 5);
            // All six indexes, keeper included, ordered nearest the point first.
            int[] order = Enumerable.Range(0, 6).OrderBy(i => Vector3.Distance(t.players[i].getTransform().position, point)).ToArray();
            // Runs the my-goal and opponent-goal versions with the same arguments and expects the
            // same index from both.
            int Find(int[] exclude, bool hasTheBall)
            {
                int mine = FindTheNearestPlayerBetweenThePointAndMyKale.find(t.players, point, t.myKale.position, exclude, hasTheBall, 1);
                Assert.Equal(mine, FindTheNearestPlayerBetweenThePointAndOppKale.find(t.players, point, t.opponentKale.position, exclude, hasTheBall, 1));
                return mine;
            }

            Assert.Equal(order[0], Find(new int[0], false));
            // Nobody holds the ball yet, so hasTheBall true changes nothing and only the two
            // excluded cars are passed over.
            Assert.Equal(order[2], Find(new[] { order[0], order[1] }, true));
            t.players[order[0]].getBallMagnet().setIsBallMine(true);
            // With hasTheBall false the holder is passed over, so the next nearest is expected;
            // with true it counts again.
            Assert.Equal(order[1], Find(new int[0], false));
            Assert.Equal(order[0], Find(new int[0], true));
            // With every index excluded nothing is left, and -1 is expected.
            Assert.Equal(-1, Find(Enumerable.Range(0, 6).ToArray(), true));
        }
    }
}
