/*
 * Turns a chosen formation into world positions for each player of a team. Static tables hold
 * several formations per supported squad size, each as normalized points: x is the fraction of the
 * way from myKalePos toward oppKalePos, and y is a signed sideways offset measured in units of the
 * distance from leftPos to middlePos. calculateTeamPlayerPositions reads the player count,
 * formation index, reference transforms and offence coefficient from a Team and passes them to
 * calculateAllPlayerPositions. That method picks the table by player count and the formation by
 * index, then maps every point onto the pitch. No state is kept between calls, since every member
 * is static.
 */
using UnityEngine;

namespace RensaVex
{
    /// <summary>
    /// Although it derives from MonoBehaviour, every member is static, so callers use the class
    /// name and need no instance in the scene.
    /// </summary>
    public class AIPositionGeneratorOLD : MonoBehaviour
    {
        /// <summary>
        /// Holds seven formations of exactly eleven points each, so valid formation indices for
        /// eleven players are 0 to 6. In each one, index 0 sits at (0.1, 0), on the centre line and
        /// closest to the own end; x then grows toward the opposing end.
        /// </summary>
        public static Vector2[][] elevenPlayerFormations = 
        {
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.8f),
                new Vector2(0.3f, -0.4f),
                new Vector2(0.3f, 0f),
                new Vector2(0.3f, 0.4f),
                new Vector2(0.3f, 0.8f),
                new Vector2(0.6f, -0.6f),
                new Vector2(0.6f, 0f),
                new Vector2(0.6f, 0.6f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.6f),
                new Vector2(0.3f, -0.2f),
                new Vector2(0.3f, 0.2f),
                new Vector2(0.3f, 0.6f),
                new Vector2(0.6f, -0.6f),
                new Vector2(0.6f, -0.2f),
                new Vector2(0.6f, 0.2f),
                new Vector2(0.6f, 0.6f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.5f),
                new Vector2(0.3f, 0f),
                new Vector2(0.3f, 0.5f),
                new Vector2(0.6f, -0.8f),
                new Vector2(0.6f, -0.4f),
                new Vector2(0.6f, 0f),
                new Vector2(0.6f, 0.4f),
                new Vector2(0.6f, 0.8f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.8f),
                new Vector2(0.3f, -0.4f),
                new Vector2(0.3f, 0.4f),
                new Vector2(0.3f, 0.8f),
                new Vector2(0.6f, -0.3f),
                new Vector2(0.6f, 0f),
                new Vector2(0.6f, 0.3f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, 0f),
                new Vector2(0.8f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.8f),
                new Vector2(0.3f, -0.4f),
                new Vector2(0.3f, 0.4f),
                new Vector2(0.3f, 0.8f),
                new Vector2(0.6f, -0.4f),
                new Vector2(0.6f, 0.4f),
                new Vector2(0.8f, -0.6f),
                new Vector2(0.8f, -0.2f),
                new Vector2(0.8f, 0.2f),
                new Vector2(0.8f, 0.6f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.3f),
                new Vector2(0.3f, 0f),
                new Vector2(0.3f, 0.3f),
                new Vector2(0.5f, -0.4f),
                new Vector2(0.5f, 0f),
                new Vector2(0.5f, 0.4f),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.7f, 0f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.9f, 0f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.3f, -0.5f),
                new Vector2(0.3f, 0f),
                new Vector2(0.3f, 0.5f),
                new Vector2(0.5f, -0.4f),
                new Vector2(0.5f, 0.4f),
                new Vector2(0.7f, -0.6f),
                new Vector2(0.7f, -0.3f),
                new Vector2(0.7f, 0.3f),
                new Vector2(0.7f, 0.6f),
                new Vector2(0.85f, 0f)
            }
        };
        /// <summary>
        /// Holds nine formations of nine points each, so valid indices run from 0 to 8. As with the
        /// other tables, the first point is on the centre line nearest the own end.
        /// </summary>
        public static Vector2[][] ninePlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.5f, -0.7f),
                new Vector2(0.5f, -0.3f),
                new Vector2(0.5f, 0f),
                new Vector2(0.5f, 0.3f),
                new Vector2(0.5f, 0.7f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0f),
                new Vector2(0.7f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.7f),
                new Vector2(0.4f, -0.3f),
                new Vector2(0.4f, 0.3f),
                new Vector2(0.4f, 0.7f),
                new Vector2(0.7f, -0.6f),
                new Vector2(0.7f, -0.2f),
                new Vector2(0.7f, 0.2f),
                new Vector2(0.7f, 0.6f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.5f),
                new Vector2(0.4f, -0.2f),
                new Vector2(0.4f, 0.2f),
                new Vector2(0.4f, 0.5f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0f),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.8f, 0f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.6f),
                new Vector2(0.4f, -0.2f),
                new Vector2(0.4f, 0.2f),
                new Vector2(0.4f, 0.6f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.75f, 0.5f),
                new Vector2(0.8f, 0f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.5f),
                new Vector2(0.4f, 0f),
                new Vector2(0.4f, 0.5f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0f),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.85f, -0.3f),
                new Vector2(0.85f, 0.3f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.5f),
                new Vector2(0.4f, 0f),
                new Vector2(0.4f, 0.5f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.85f, -0.5f),
                new Vector2(0.85f, 0f),
                new Vector2(0.85f, 0.5f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, -0.4f),
                new Vector2(0.4f, 0.4f),
                new Vector2(0.6f, -0.4f),
                new Vector2(0.6f, 0f),
                new Vector2(0.6f, 0.4f),
                new Vector2(0.8f, -0.4f),
                new Vector2(0.8f, 0f),
                new Vector2(0.8f, 0.4f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, 0f),
                new Vector2(0.6f, -0.6f),
                new Vector2(0.6f, -0.2f),
                new Vector2(0.6f, 0.2f),
                new Vector2(0.6f, 0.6f),
                new Vector2(0.8f, -0.4f),
                new Vector2(0.8f, 0f),
                new Vector2(0.8f, 0.4f)
            },
            new Vector2[]
            {
                new Vector2(0.1f, 0f),
                new Vector2(0.4f, 0f),
                new Vector2(0.6f, -0.4f),
                new Vector2(0.6f, 0f),
                new Vector2(0.6f, 0.4f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, -0.2f),
                new Vector2(0.8f, 0.2f),
                new Vector2(0.8f, 0.5f)
            },
        };
        /// <summary>
        /// Holds five formations of six points, giving indices 0 to 4. The first point of each sits
        /// at x 0.2.
        /// </summary>
        public static Vector2[][] sixPlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.7f, -0.6f),
                new Vector2(0.7f, -0.2f),
                new Vector2(0.7f, 0.2f),
                new Vector2(0.7f, 0.6f),
                new Vector2(0.85f, 0f),
            },
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.7f, -0.5f),
                new Vector2(0.7f, 0),
                new Vector2(0.7f, 0.5f),
                new Vector2(0.9f, -0.3f),
                new Vector2(0.9f, 0.3f),
            },
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.7f, -0.3f),
                new Vector2(0.7f, 0.3f),
                new Vector2(0.9f, -0.5f),
                new Vector2(0.9f, 0),
                new Vector2(0.9f, 0.5f),
            },
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.7f, 0),
                new Vector2(0.9f, -0.6f),
                new Vector2(0.9f, -0.2f),
                new Vector2(0.9f, 0.2f),
                new Vector2(0.9f, 0.6f),
            },
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.5f, 0),
                new Vector2(0.8f, -0.4f),
                new Vector2(0.8f, 0f),
                new Vector2(0.8f, 0.4f),
                new Vector2(0.9f, 0f),
            }
        };
        /// <summary>
        /// Holds three formations of four points, giving indices 0 to 2.
        /// </summary>
        public static Vector2[][] fourPlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.8f, -0.5f),
                new Vector2(0.8f, 0f),
                new Vector2(0.8f, 0.5f),
            },
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.7f, -0.3f),
                new Vector2(0.7f, 0.3f),
                new Vector2(0.9f, 0),
            },
            new Vector2[]
            {
                new Vector2(0.3f, 0f),
                new Vector2(0.7f, 0),
                new Vector2(0.9f, -0.4f),
                new Vector2(0.9f, 0.4f),
            },
        };
        /// <summary>
        /// Holds two formations of three points, giving indices 0 and 1.
        /// </summary>
        public static Vector2[][] threePlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.3f, 0f),
                new Vector2(0.9f, -0.5f),
                new Vector2(0.9f, 0.5f),
            },
            new Vector2[]
            {
                new Vector2(0.3f, 0f),
                new Vector2(0.5f, 0),
                new Vector2(0.9f, 0),
            },
        };
        /// <summary>
        /// Holds two formations of two points. They differ only in how far along the length each
        /// player stands.
        /// </summary>
        public static Vector2[][] twoPlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.2f, 0f),
                new Vector2(0.8f, 0),
            },
            new Vector2[]
            {
                new Vector2(0.3f, 0f),
                new Vector2(0.9f, 0),
            }
        };
        /// <summary>
        /// Holds two single-point formations. They put the lone player either 0.3 or 0.8 of the way
        /// along the length, on the centre line.
        /// </summary>
        public static Vector2[][] onePlayerFormations =
        {
            new Vector2[]
            {
                new Vector2(0.3f, 0f),
            },
            new Vector2[]
            {
                new Vector2(0.8f, 0f),
            }
        };

        /// <summary>
        /// Gathers every input from the given Team and always passes false as the last argument.
        /// The result has one entry per point of the selected formation, in table order.
        /// </summary>
        public static Vector3[] calculateTeamPlayerPositions(Team team)
        {
            return calculateAllPlayerPositions(team.playerCount, team.formation, team.ball.transform.position, team.myKale.position, team.opponentKale.position, team.myLeftKornerPoint.position, team.myRightKornerPoint.position, team.ortaNokta.position, team.offenceCoef, false);
        }
        /// <summary>
        /// The player count must be 1, 2, 3, 4, 6, 9 or 11, and whichFormation must be a valid
        /// index into that count's table. offenceCoeff scales only the forward distance: 1 keeps
        /// the table spacing, and smaller values pull every player proportionally toward myKalePos.
        /// </summary>
        public static Vector3[] calculateAllPlayerPositions(int playerCount, int whichFormation, Vector3 ballPosition, Vector3 myKalePos, Vector3 oppKalePos, Vector3 leftPos, Vector3 rightPos, Vector3 middlePos, float offenceCoeff, bool isForBriefing)
        {
            // This stays null unless one of the branches below matches.
            Vector2[] formArray = null;
            // Any count other than the seven listed leaves formArray null, so reading its Length
            // below throws a NullReferenceException. An index past the end of the chosen table
            // throws an IndexOutOfRangeException instead. For example, formation 7 with eleven
            // players fails because that table has only seven entries.
            if (playerCount == 11)
            {
                formArray = elevenPlayerFormations[whichFormation];
            }
            else if (playerCount == 9)
            {
                formArray = ninePlayerFormations[whichFormation];
            }
            else if (playerCount == 6)
            {
                formArray = sixPlayerFormations[whichFormation];
            }
            else if (playerCount == 4)
            {
                formArray = fourPlayerFormations[whichFormation];
            }
            else if (playerCount == 3)
            {
                formArray = threePlayerFormations[whichFormation];
            }
            else if (playerCount == 2)
            {
                formArray = twoPlayerFormations[whichFormation];
            }
            else if (playerCount == 1)
            {
                formArray = onePlayerFormations[whichFormation];
            }

            // The length comes from the formation rather than from playerCount. The two agree
            // because each table's entries hold exactly that many points. Vector3 is a struct, so
            // elements start at zero, and each of their three components is set in the loop.
            Vector3[] myPos = new Vector3[formArray.Length];

            // Only the x component of this vector is used later. The mapping therefore assumes the
            // pitch length runs along world x and its width along world z.
            Vector3 takimLengthVektor = oppKalePos - myKalePos;
            // Middle minus left acts as the half-width. A point with y = -1 lands at leftPos's z,
            // and y = 1 lands the same distance on the other side of middlePos.
            Vector3 takimWidthVektor = (middlePos - leftPos);
            for (int i = 0; i < formArray.Length; i++)
            {
                Vector2 tempP = formArray[i];
                // Worked example: myKalePos.x = -50 and oppKalePos.x = 50 give a length x of 100.
                // A point with x = 0.3 and offenceCoeff 1 lands at -50 + 100 * 0.3 = -20. With
                // offenceCoeff 0.5 the same point lands at -35.
                myPos[i].x = myKalePos.x + takimLengthVektor.x * tempP.x * offenceCoeff;
                // Worked example: middlePos.z = 0 and leftPos.z = -30 give a width z of 30. A
                // point with y = -0.4 lands at z = -12, on the leftPos side, and y = 0.4 lands at
                // z = 12.
                myPos[i].z = middlePos.z + takimWidthVektor.z * tempP.y;
                // The height ignores the table and both goal positions. Every player is placed one
                // unit above middlePos.
                myPos[i].y = middlePos.y + 1;
            }
            return myPos;
        }
    }
}
