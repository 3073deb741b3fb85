/*
 * Checks the car and field catalogues against stored preferences. Car locks and speeds come from
 * saved keys, a speed upgrade is written back, and a bought coin field stays unlocked across a
 * restart.
 */
using RensaVex;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void CarCatalogueHas26CarsWithLocksAndStatsReadFromTheUpgradeKeys()
        {
            Boot();
            JalderenPlayerPrefs.SetInt("car06", 1);
            JalderenPlayerPrefs.SetInt("cspd_3", 60);
            // Clearing the singleton makes getInstance rebuild the list from the keys just set.
            PlayerCapabilityDataManager.playerCapabilityDataManager = null;
            PlayerCapabilityData[] cars = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList;

            Assert.Equal(26, cars.Length);
            Assert.Equal("car26", cars[(int)EPlayerType.RCC_CAR26].name);
            Assert.False(cars[4].isLocked);
            // Index 5 is car06, which the key above unlocks, while index 6 stays locked.
            Assert.False(cars[5].isLocked);
            Assert.True(cars[6].isLocked);
            Assert.Equal(60, cars[3].speed);
            Assert.Equal(cars[2].speedMIN, cars[2].speed);

            PlayerCapabilityDataManager manager = PlayerCapabilityDataManager.getInstance();
            // Ten upgrades from the stored 60 are expected to reach 75, and the new value is saved
            // under the same key.
            for (int i = 0; i < 10; i++) manager.upgradeSpeedOfPlayer(EPlayerType.RCC_CAR04);
            Assert.Equal(75, manager.playerCapabilityDataList[3].speed);
            Assert.Equal(75, JalderenPlayerPrefs.GetInt("cspd_3", 0));
        }

        [Fact]
        public void CoinFieldsStayLockedUntilBoughtAndTheUnlockPersists()
        {
            Boot();
            Field[] fields = RensaVexFieldManager.getInstance().gFieldList;
            Assert.Equal(10, fields.Length);
            Assert.False(fields[6].isLocked);
            for (int i = 7; i < 10; i++) Assert.True(fields[i].isLocked && fields[i].isInCoins);
            Assert.Equal(new[] { 100000, 150000, 200000 }, new[] { fields[7].coinPrice, fields[8].coinPrice, fields[9].coinPrice });

            RensaVexFieldManager.getInstance().fieldBought(9);
            // After the restart the list is read again, so only what was saved survives.
            Restart();
            fields = RensaVexFieldManager.getInstance().gFieldList;
            Assert.False(fields[9].isLocked);
            Assert.True(fields[8].isLocked);
        }
    }
}
