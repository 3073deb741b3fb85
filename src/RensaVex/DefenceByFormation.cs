/*
 * Gives every player a formation position, then sends up to two players nearest the ball after it
 * while no opponent holds it. Players chosen neither as chasers nor as recent pass receivers are
 * flagged as potential pass receivers, and all others have that flag cleared.
 */
using UnityEngine;

namespace RensaVex
{
    public class DefenceByFormation
    {

        public DefenceByFormation()
        {
        }

        public static void defence(IPlayer[] players, IPlayer[] oppPlayers,
            Transform ball, Vector3 mineKalePos, Vector3 opponentKalePos,
            Vector3 leftPos, Vector3 rightPos, Vector3 middlePos, int countOfAttackers, int oppHasBallIndex,
            float offenceCoef, float fieldLength, int teamPower)
        {

            int indexOfMine1 = -1;
            int indexOfMine2 = -1;



            // The array starts as zeros, so index 0 is skipped by both nearest-player searches;
            // each chosen index is stored so the second search picks a different player.
            int[] excludeIndexsForDifference = new int[2];


            if (countOfAttackers > 0)
            {
                indexOfMine1 = FindTheNearestPlayerToThePoint.find(players, ball.transform.position, excludeIndexsForDifference, true);
                excludeIndexsForDifference[0] = indexOfMine1;
            }
            if (countOfAttackers > 1)
            {
                indexOfMine2 = FindTheNearestPlayerToThePoint.find(players, ball.transform.position, excludeIndexsForDifference, true);
                excludeIndexsForDifference[1] = indexOfMine2;
            }

            Vector3[] positions = null;
            Vector3 ballPos = ball.transform.position;
            // Positions are read by player index, so the result must hold at least players.Length
            // entries.
            positions = AIPositionGenerator.calculateAllPlayerPositions(players.Length, 0, ballPos, mineKalePos, opponentKalePos, leftPos, rightPos, middlePos, offenceCoef, false);

            // Formation targets are set first so the chase call below can overwrite them for the
            // chosen players.
            for (int i = 0; i < players.Length; i++)
            {
                GoToPosition.go(players[i], positions[i]);
            }
            for (int i = 0; i < players.Length; i++)
            {

                players[i].setPotentialBallAssistedToMe(false);

                // A player passed the ball within the last 4 seconds goes after it; when
                // oppHasBallIndex is not -1, its formation target is kept.
                if (players[i].getBallAssistedToMe() && (Time.time - players[i].getBallAssistedTime() <= 4))
                {
                    if (oppHasBallIndex != -1)
                    {
                    }
                    else
                    {
                        AttackToTheBallDirectly.attack(players[i], null, ball.position, ball.GetComponent<Rigidbody>());
                    }
                }
                else if (i == indexOfMine1 || i == indexOfMine2)
                {
                    if (oppHasBallIndex != -1)
                    {
                    }
                    else
                    {
                        AttackToTheBallDirectly.attack(players[i], null, ball.position, ball.GetComponent<Rigidbody>());

                    }
                }
                else
                {
                    players[i].setPotentialBallAssistedToMe(true);

                }
            }

        }

    }
}
