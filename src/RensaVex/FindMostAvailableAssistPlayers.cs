/*
 * Collects the teammates a passer could pass to, using the same candidate filter as
 * FindMostAvailableAssistPlayer: no goalkeepers, no excluded indexes, none nearer than
 * minAssistPlayerDistanceToMe and none with an opponent inside minOppDistanceToAssistPlayer. The
 * rule is chosen as the angle limit first, then attack, then defence, and all candidates meeting
 * it are returned in index order; an empty list means no candidate passed the filter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RensaVex
{
    public class FindMostAvailableAssistPlayers
    {

        public FindMostAvailableAssistPlayers()
        {
        }

        public static List<IPlayer> findPlayer(IPlayer player, IPlayer[] myTeamPlayers, IPlayer[] oppTeamPlayers, int[] excludeIndexs,
            float minOppDistanceToAssistPlayer, float minAssistPlayerDistanceToMe, float minAngleToPlayerForward, Vector3 oppKale, bool isToAttack, bool isToDefans)
        {

            int selectedIndex = -1;
            List<AssistablePlayerData> availablePlayers = new List<AssistablePlayerData>();
            List<IPlayer> arrivedPlayers = new List<IPlayer>();
            //Calculate to get available players to give assist
            for (int i = 0; i < myTeamPlayers.Length; i++)
            {

                // Goalkeepers are never offered as receivers, whatever the other limits are.
                if (myTeamPlayers[i].getPlayerRole() == EPlayerRole.GOAL_KEEPER)
                {
                    continue;

                }
                // A null excludeIndexs excludes nobody.
                if (excludeIndexs != null)
                {
                    bool isToExclude = false;
                    for (int j = 0; j < excludeIndexs.Length; j++)
                    {
                        if (excludeIndexs[j] == i)
                        {
                            isToExclude = true;
                            break;
                        }
                    }
                    if (isToExclude)
                    {
                        continue;
                    }
                }

                // A teammate closer than minAssistPlayerDistanceToMe is dropped, e.g. one 4 units
                // away with a limit of 5.
                if (minAssistPlayerDistanceToMe > Vector3.Distance(player.getTransform().position, myTeamPlayers[i].getTransform().position))
                {
                    continue;
                }
                bool isExceedOppDistance = false;
                // The scan stops at the first opponent within minOppDistanceToAssistPlayer of the
                // teammate, rejecting that teammate.
                for (int j = 0; j < oppTeamPlayers.Length; j++)
                {
                    if (minOppDistanceToAssistPlayer > Vector3.Distance(myTeamPlayers[i].getTransform().position, oppTeamPlayers[j].getTransform().position))
                    {
                        isExceedOppDistance = true;
                        break;
                    }
                }
                if (isExceedOppDistance)
                {
                    continue;
                }
                AssistablePlayerData apd;
                apd = new AssistablePlayerData();
                apd.index = i;



                // isCloseToOppKale is true when the teammate is no farther from the opponent kale
                // than the passer, ties included.
                if (Vector3.Distance(player.getTransform().position, oppKale) >= Vector3.Distance(myTeamPlayers[i].getTransform().position, oppKale))
                {
                    apd.isCloseToOppKale = true;
                }
                else
                {
                    apd.isCloseToOppKale = false;
                }
                apd.distance = Vector3.Distance(myTeamPlayers[i].getTransform().position, player.getTransform().position);

                // The y values are zeroed on both vectors so slope or jump height does not change
                // the angle to the passer's facing.
                Vector3 assistPlayerDirection = myTeamPlayers[i].getTransform().position - player.getTransform().position;
                assistPlayerDirection.y = 0;
                assistPlayerDirection.Normalize();
                Vector3 playerDirection = player.getTransform().forward;
                playerDirection.y = 0;
                playerDirection.Normalize();
                apd.angle = Vector3.Angle(playerDirection, assistPlayerDirection);

                availablePlayers.Add(apd);

            }

            //Calculate most available player

            if (minAngleToPlayerForward != 0)
            {

                // A nonzero minAngleToPlayerForward takes priority over both flags, and every
                // candidate with a smaller angle is added, e.g. 20 degrees passes a limit of 30.
                foreach (AssistablePlayerData apd in availablePlayers)
                {
                    if (apd.angle < minAngleToPlayerForward)
                    {
                        arrivedPlayers.Add(myTeamPlayers[apd.index]);
                        selectedIndex = apd.index;
                    }
                }
            }
            else if (isToAttack)
            {
                // Attack mode keeps the forward candidates and defence mode the ones behind;
                // selectedIndex only records that something matched, for the fallback below.
                foreach (AssistablePlayerData apd in availablePlayers)
                {
                    if (apd.isCloseToOppKale)
                    {
                        arrivedPlayers.Add(myTeamPlayers[apd.index]);
                        selectedIndex = apd.index;
                    }
                }
            }
            else if (isToDefans)
            {
                foreach (AssistablePlayerData apd in availablePlayers)
                {
                    if (!apd.isCloseToOppKale)
                    {
                        arrivedPlayers.Add(myTeamPlayers[apd.index]);
                        selectedIndex = apd.index;
                    }
                }
            }

            // With no candidate meeting the rule, the first candidate is taken.
            if (selectedIndex == -1 && availablePlayers.Count > 0)
            {
                arrivedPlayers.Add(myTeamPlayers[availablePlayers[0].index]);
            }
            return arrivedPlayers;
        }



    }
}
