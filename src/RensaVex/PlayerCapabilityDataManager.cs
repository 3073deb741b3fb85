/*
 * Builds an in-memory table of cars from a fixed pipe- and comma-separated string, merges saved
 * stat levels and unlock flags from JalderenPlayerPrefs, and serves picks and upgrades from that
 * table. getInstance creates the shared instance on its first call and fills the table then, so
 * later calls reuse it. getSuitablePlayer filters rows by position, lock state and power and
 * returns a random match. The four upgrade methods raise one stat by 5 up to that row's maximum
 * and save it under a stat prefix plus the row id. Rows are indexed by (int)EPlayerType, and each
 * row's id equals its index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RensaVex
{
    public class PlayerCapabilityDataManager
    {
        /// <summary>
        /// Shared instance, created lazily by getInstance; it stays null until the first call.
        /// </summary>
        public static PlayerCapabilityDataManager playerCapabilityDataManager;

        /// <summary>
        /// One entry per row of the data string, in the same order; filled by
        /// setPlayerCapabilityDataList and indexed by row id.
        /// </summary>
        public PlayerCapabilityData[] playerCapabilityDataList;

        /// <summary>
        /// Prefixes of the saved current-stat keys; the row id is appended, so the first row's
        /// speed is saved under "cspd_0".
        /// </summary>
        static string SPEED_PREF_KEY = "cspd_";
        static string BALLMAGNETFORCEANDENDURANCE_PREF_KEY = "cbmf_";
        static string SHOOTKICKPOWERANDACCURACY_PREF_KEY = "cskp_";
        static string NITROJUMPSPEEDANDRECHARGER_PREF_KEY = "cnjr_";

        /// <summary>
        /// Prefs are read once, when the table is built here; after that the upgrade methods keep
        /// the in-memory rows and the saved values in step.
        /// </summary>
        public static PlayerCapabilityDataManager getInstance()
        {
            if (playerCapabilityDataManager == null)
            {
                playerCapabilityDataManager = new PlayerCapabilityDataManager();
                playerCapabilityDataManager.setPlayerCapabilityDataList();
            }
            return playerCapabilityDataManager;
        }

		/// <summary>
		/// playerPosition picks the allowed position labels: -1 allows all three, 0, 1 and 2 allow
		/// defence, midfielder and offence alone, and 0.5 and 1.5 allow the two neighbours. Any
		/// other value leaves the list empty, so no row matches.
		/// </summary>
		public EPlayerType getSuitablePlayer(int teamPower, float playerPosition, bool myTeam)
		{
			List<int> suitableCarList = new List<int>();
			List<string> suitablePositions = new List<string>();

			if (playerPosition==-1)
			{
				suitablePositions.Add("defence");
				suitablePositions.Add("midfielder");
				suitablePositions.Add("offence");
			}
			else  if (playerPosition == 0)
			{
				suitablePositions.Add("defence");
			}
			else if (playerPosition == 0.5f)
			{
				suitablePositions.Add("defence");
				suitablePositions.Add("midfielder");
			}
			else if (playerPosition == 1)
			{
				suitablePositions.Add("midfielder");
			}
			else if (playerPosition == 1.5f)
			{
				suitablePositions.Add("midfielder");
				suitablePositions.Add("offence");
			}
			else if (playerPosition == 2)
			{
				suitablePositions.Add("offence");
			}

			// matchPower rises from 5 to 10 as teamPower goes up to FootballTeam.MAX_TEAM_POWER
			// and stays at 10 above it; a team at half the maximum gives 5 + 2.5 = 7.5, truncated
			// to 7.
			int matchPower = ((int)(5 + 5 * Mathf.Min(1, (float)teamPower/FootballTeam.MAX_TEAM_POWER)));
			foreach (PlayerCapabilityData playerCapabilityData in playerCapabilityDataList)
			{
				// For the player's own team, locked cars are skipped but power is not checked; for
				// the other side, locked cars may be chosen but power must be close.
				if (myTeam && playerCapabilityData.isLocked)
				{
					continue;
				}
				if (suitablePositions.Contains(playerCapabilityData.playerPosition))
				{
					// A difference under 2 means equal or off by one: with matchPower 7, rows of
					// power 6, 7 or 8 qualify.
					if (Mathf.Abs(playerCapabilityData.playerPower - matchPower) < 2 || myTeam)
					{
						suitableCarList.Add(playerCapabilityData.id);
					}
				}
			}
			// Random.Range with int bounds excludes the upper bound, so any match can be picked;
			// with no match the list index is out of range and this throws. The chosen id is the
			// row index, cast to EPlayerType.
			return (EPlayerType)playerCapabilityDataList[suitableCarList[Random.Range(0, suitableCarList.Count)]].id;
		}

        void setPlayerCapabilityDataList()
        {
			// Each row holds 18 comma-separated fields: name, then min and max for speed, ball
			// magnet, shoot and nitro stats, position, power, locked, bought with coins, coin
			// price, in-app key ('-' when none), weight, ice wheels and sand wheels.
			string data =
			    "|car01,45,80,25,60,30,65,40,75,offence,5,false,false,0,-,1500,false,false|" +
				"car02,35,70,40,75,45,80,30,65,midfielder,5,false,false,0,-,1550,false,false|" +
				"car03,35,70,45,80,45,80,35,70,midfielder,5,false,false,0,-,1550,false,false|" +
			    "car04,40,75,60,95,50,85,30,65,defence,6,false,false,0,-,2000,false,false|" +
			    "car05,45,80,30,65,30,65,40,75,offence,6,false,false,0,-,1600,false,false|" +
			    "car06,35,70,45,80,50,85,35,70,midfielder,6,true,true,10000,-,1550,false,false|" +
			    "car07,45,80,30,65,35,70,45,80,offence,7,true,true,15000,-,1450,false,false|" +
			    "car08,45,80,35,70,35,70,45,80,offence,7,true,true,20000,-,1500,true,false|" +
			    "car09,50,85,35,70,40,75,45,80,offence,7,true,true,25000,-,1500,true,false|" +
			    "car10,50,85,35,70,45,80,50,85,offence,8,true,true,30000,-,1550,true,false|" +
			    "car11,40,75,45,80,50,85,40,75,midfielder,7,true,true,40000,-,1600,true,false|" +
				"car12,40,75,60,95,55,90,30,65,defence,7,true,true,50000,-,2100,true,false|" +
			    "car13,55,90,35,70,45,80,50,85,offence,8,true,true,60000,-,1550,true,false|" +
				"car14,40,75,45,80,55,90,40,75,midfielder,8,true,true,70000,-,1500,true,false|" +
			    "car15,40,75,45,80,60,95,45,80,midfielder,8,true,true,80000,-,1600,true,true|" +
				"car16,60,95,35,70,45,80,50,85,offence,9,true,true,100000,-,1500,true,true|" +
				"car17,45,80,60,95,55,90,35,70,defence,8,true,true,130000,-,1800,true,true|" +
				"car18,60,95,40,75,45,80,50,85,offence,9,true,true,150000,-,1500,true,true|" +
				"car19,45,80,65,100,55,90,35,70,defence,9,true,true,170000,-,2300,true,true|" +
				"car20,40,75,45,80,60,95,45,80,midfielder,9,true,true,180000,-,1600,true,true|" +
			    "car21,60,95,45,80,50,85,60,95,offence,10,true,true,190000,-,1500,true,true|" +
				"car22,45,80,50,85,60,95,50,85,midfielder,10,true,false,200000,com.autoball.car22,1450,true,true|" +
				"car23,45,80,50,85,65,100,50,85,midfielder,10,true,true,250000,-,1500,true,true|" +
				"car24,50,85,65,100,65,100,40,75,defence,10,true,true,300000,-,2500,true,true|" +
				"car25,50,85,55,90,65,100,55,90,midfielder,10,true,false,400000,com.autoball.car25,1650,true,true|" +
				"car26,65,100,45,80,50,85,60,95,offence,10,true,false,500000,com.autoball.car26,1550,true,true";

            // The leading '|' makes cars[0] empty: 26 rows give 27 pieces, hence the length minus
            // one and the loop from 1, with row i stored at index i - 1.
            string[] cars = data.Split(char.Parse("|"));
            playerCapabilityDataList = new PlayerCapabilityData[cars.Length - 1];
            for (int i = 1; i < cars.Length; i++)
            {
				string[] carData = cars[i].Split(char.Parse(","));
				// id is the 0-based row number, so the first row gets id 0 and keys like "cspd_0";
				// reordering rows would move saved upgrades onto other cars.
				playerCapabilityDataList[i - 1].id = i - 1;
                playerCapabilityDataList[i - 1].name = (carData[0]);
                // productName repeats the name column and is the key checked below for a purchased
                // unlock.
                playerCapabilityDataList[i - 1].productName = (carData[0]);
                int speedMIN = 0;
                // Stat bounds that are not numbers fall back to 30.
                if (System.Int32.TryParse(carData[1], out speedMIN))
                    playerCapabilityDataList[i - 1].speedMIN = speedMIN;
                else
                    playerCapabilityDataList[i - 1].speedMIN = 30;

                // The current speed is the saved value if present and its check passes, otherwise
                // the row's minimum; the first row starts at 45.
                playerCapabilityDataList[i - 1].speed = JalderenPlayerPrefs.GetInt(SPEED_PREF_KEY + playerCapabilityDataList[i - 1].id, speedMIN);

                int speedMAX = 0;
                if (System.Int32.TryParse(carData[2], out speedMAX))
                    playerCapabilityDataList[i - 1].speedMAX = speedMAX;
                else
                    playerCapabilityDataList[i - 1].speedMAX = 30;

                int ballMagnetForceAndEnduranceMIN = 0;
                if (System.Int32.TryParse(carData[3], out ballMagnetForceAndEnduranceMIN))
                    playerCapabilityDataList[i - 1].ballMagnetForceAndEnduranceMIN = ballMagnetForceAndEnduranceMIN;
                else
                    playerCapabilityDataList[i - 1].ballMagnetForceAndEnduranceMIN = 30;

                playerCapabilityDataList[i - 1].ballMagnetForceAndEndurance = JalderenPlayerPrefs.GetInt(BALLMAGNETFORCEANDENDURANCE_PREF_KEY + playerCapabilityDataList[i - 1].id, ballMagnetForceAndEnduranceMIN);

                int ballMagnetForceAndEnduranceMAX = 0;
                if (System.Int32.TryParse(carData[4], out ballMagnetForceAndEnduranceMAX))
                    playerCapabilityDataList[i - 1].ballMagnetForceAndEnduranceMAX = ballMagnetForceAndEnduranceMAX;
                else
                    playerCapabilityDataList[i - 1].ballMagnetForceAndEnduranceMAX = 30;

                int shootKickPowerAndAccuraccyMIN = 0;
                if (System.Int32.TryParse(carData[5], out shootKickPowerAndAccuraccyMIN))
                    playerCapabilityDataList[i - 1].shootKickPowerAndAccuraccyMIN = shootKickPowerAndAccuraccyMIN;
                else
                    playerCapabilityDataList[i - 1].shootKickPowerAndAccuraccyMIN = 30;

                playerCapabilityDataList[i - 1].shootKickPowerAndAccuraccy = JalderenPlayerPrefs.GetInt(SHOOTKICKPOWERANDACCURACY_PREF_KEY + playerCapabilityDataList[i - 1].id, shootKickPowerAndAccuraccyMIN);

                int shootKickPowerAndAccuraccyMAX = 0;
                if (System.Int32.TryParse(carData[6], out shootKickPowerAndAccuraccyMAX))
                    playerCapabilityDataList[i - 1].shootKickPowerAndAccuraccyMAX = shootKickPowerAndAccuraccyMAX;
                else
                    playerCapabilityDataList[i - 1].shootKickPowerAndAccuraccyMAX = 30;

                int nitroJumpSpeedAndRechargerMIN = 0;
                if (System.Int32.TryParse(carData[7], out nitroJumpSpeedAndRechargerMIN))
                    playerCapabilityDataList[i - 1].nitroJumpSpeedAndRechargerMIN = nitroJumpSpeedAndRechargerMIN;
                else
                    playerCapabilityDataList[i - 1].nitroJumpSpeedAndRechargerMIN = 30;

                playerCapabilityDataList[i - 1].nitroJumpSpeedAndRecharger = JalderenPlayerPrefs.GetInt(NITROJUMPSPEEDANDRECHARGER_PREF_KEY + playerCapabilityDataList[i - 1].id, nitroJumpSpeedAndRechargerMIN);

                int nitroJumpSpeedAndRechargerMAX = 0;
                if (System.Int32.TryParse(carData[8], out nitroJumpSpeedAndRechargerMAX))
                    playerCapabilityDataList[i - 1].nitroJumpSpeedAndRechargerMAX = nitroJumpSpeedAndRechargerMAX;
                else
                    playerCapabilityDataList[i - 1].nitroJumpSpeedAndRechargerMAX = 30;

				// Stored as the raw label and matched by exact text in getSuitablePlayer.
				playerCapabilityDataList[i - 1].playerPosition = carData[9];

				int playerPower = 5;
				if (System.Int32.TryParse(carData[10], out playerPower))
					playerCapabilityDataList[i - 1].playerPower = playerPower;
				else
					playerCapabilityDataList[i - 1].playerPower = 5;

                bool isLocked = false;
                if (System.Boolean.TryParse(carData[11], out isLocked))
                    playerCapabilityDataList[i - 1].isLocked = isLocked;
                else
                    playerCapabilityDataList[i - 1].isLocked = false;

                // A row marked locked in the table counts as unlocked once the prefs hold 1 under
                // its product name, such as "car06".
                if (playerCapabilityDataList[i - 1].isLocked)
                {
                    if (JalderenPlayerPrefs.GetInt(playerCapabilityDataList[i - 1].productName, 0) == 1)
                        playerCapabilityDataList[i - 1].isLocked = false;
                }

                bool isInCoins = false;
                if (System.Boolean.TryParse(carData[12], out isInCoins))
                    playerCapabilityDataList[i - 1].isInCoins = isInCoins;
                else
                    playerCapabilityDataList[i - 1].isInCoins = false;
          
                int coinPrice = 0;
                if (System.Int32.TryParse(carData[13], out coinPrice))
                    playerCapabilityDataList[i - 1].coinPrice = coinPrice;
                else
                    playerCapabilityDataList[i - 1].coinPrice = 0;

                playerCapabilityDataList[i - 1].inAppKey = (carData[14]);

                int weight= 0;
                if (System.Int32.TryParse(carData[15], out weight))
                    playerCapabilityDataList[i - 1].weight = weight;
                else
                    playerCapabilityDataList[i - 1].weight = 1500;

                bool hasIceWheels = false;
                if (System.Boolean.TryParse(carData[16], out hasIceWheels))
                    playerCapabilityDataList[i - 1].hasIceWheels = hasIceWheels;
                else
                    playerCapabilityDataList[i - 1].hasIceWheels = false;

                bool hasSandWheels = false;
                if (System.Boolean.TryParse(carData[17], out hasSandWheels))
                    playerCapabilityDataList[i - 1].hasSandWheels = hasSandWheels;
                else
                    playerCapabilityDataList[i - 1].hasSandWheels = false;
            }
        }

        /// <summary>
        /// Each upgrade adds 5 and saves only while the result stays within the row's maximum: the
        /// first row's speed goes 45, 50, ... 80 in seven calls, and an eighth call, at 85, changes
        /// nothing and gives no signal.
        /// </summary>
        public void upgradeSpeedOfPlayer(EPlayerType carType)
        {
            int upgradedValue = playerCapabilityDataList[(int)carType].speed + 5;
            if (upgradedValue <= playerCapabilityDataList[(int)carType].speedMAX)
            {
                // The key uses the row's id, which equals (int)carType, so it matches the key read
                // when the table is built.
                JalderenPlayerPrefs.SetInt(SPEED_PREF_KEY + playerCapabilityDataList[(int)carType].id, upgradedValue);
                playerCapabilityDataList[(int)carType].speed = upgradedValue;
            }
        }

        public void upgradeBallMagnetForceOfPlayer(EPlayerType carType)
        {
            // Same rule as speed: the first row's ball magnet goes from 25 to 60 in seven steps.
            int upgradedValue = playerCapabilityDataList[(int)carType].ballMagnetForceAndEndurance + 5;
            if (upgradedValue <= playerCapabilityDataList[(int)carType].ballMagnetForceAndEnduranceMAX)
            {
                JalderenPlayerPrefs.SetInt(BALLMAGNETFORCEANDENDURANCE_PREF_KEY + playerCapabilityDataList[(int)carType].id, upgradedValue);
                playerCapabilityDataList[(int)carType].ballMagnetForceAndEndurance = upgradedValue;
            }
        }

        public void upgradeShootKickPowerAndAccuraccyOfPlayer(EPlayerType carType)
        {
            // The first row's shoot stat goes from 30 to 65 in seven steps.
            int upgradedValue = playerCapabilityDataList[(int)carType].shootKickPowerAndAccuraccy + 5;
            if (upgradedValue <= playerCapabilityDataList[(int)carType].shootKickPowerAndAccuraccyMAX)
            {
                JalderenPlayerPrefs.SetInt(SHOOTKICKPOWERANDACCURACY_PREF_KEY + playerCapabilityDataList[(int)carType].id, upgradedValue);
                playerCapabilityDataList[(int)carType].shootKickPowerAndAccuraccy = upgradedValue;
            }
        }

        public void upgradeNitroJumpSpeedAndRechargerOfPlayer(EPlayerType carType)
        {
            // The first row's nitro stat goes from 40 to 75 in seven steps.
            int upgradedValue = playerCapabilityDataList[(int)carType].nitroJumpSpeedAndRecharger + 5;
            if (upgradedValue <= playerCapabilityDataList[(int)carType].nitroJumpSpeedAndRechargerMAX)
            {
                JalderenPlayerPrefs.SetInt(NITROJUMPSPEEDANDRECHARGER_PREF_KEY + playerCapabilityDataList[(int)carType].id, upgradedValue);
                playerCapabilityDataList[(int)carType].nitroJumpSpeedAndRecharger = upgradedValue;
            }
        }

    }
}
