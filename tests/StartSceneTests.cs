/*
 * Checks that the start screen's continue button follows the saved championship flag and that
 * quick match loads team select, then that JalderenPlayerPrefs values come back after a Restart.
 */
using RensaVex;
using UnityEngine;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class StartSceneTests
    {
        [Fact]
        public void ContinueAlphaFollowsASavedChampionshipAndPlayButtonsLoadTheirScene()
        {
            Boot();
            // With no saved run the continue button is dimmed to alpha 0.5. Once the flag is set
            // and the game restarted, it is listed in the buttons line.
            Assert.Contains("continueChampShipButton (alpha 0.5)", Host.Shell.Screen());
            JalderenPlayerPrefs.SetInt("gChampGameContinue", 1);
            Restart();
            Assert.Contains("buttons: continueChampShipButton, newChampShipButton, quickMacthButton", Host.Shell.Screen());

            Do("StartSceneScript playQuickMatchGame");
            Assert.Equal(EGameType.QUICKMATCH, RensaVexGameGlobals.getInstance().selectedGameType);
            Assert.Equal(new[] { "teamSelectScene" }, Engine.loadedScenes);
        }
    }

    public class JalderenPlayerPrefsTests
    {
        [Fact]
        public void ValuesReadBackInTheNextRunAndATamperedValueReadsAsTheDefault()
        {
            Boot();
            JalderenPlayerPrefs.SetInt("gTotalCoins", 1234);
            JalderenPlayerPrefs.SetString("gGroupMatchList", "1-2-3-4-1-1-1");
            JalderenPlayerPrefs.SetFloat("volume", 0.25f);
            Restart();
            Assert.Equal(1234, RensaVexGameGlobals.getInstance().getTotalCoins());
            Assert.Equal("1-2-3-4-1-1-1", JalderenPlayerPrefs.GetString("gGroupMatchList", ""));
            Assert.Equal(0.25f, JalderenPlayerPrefs.GetFloat("volume", 0));

            // Writing through PlayerPrefs directly bypasses JalderenPlayerPrefs, so after Restart
            // the coins read as 20000 instead of 999999.
            PlayerPrefs.SetInt("gTotalCoins", 999999);
            Restart();
            Assert.Equal(20000, RensaVexGameGlobals.getInstance().getTotalCoins());
        }
    }
}
