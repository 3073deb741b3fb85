/*
 * Drives the menu scenes through text commands given to Do, whose result is the screen as text
 * that the assertions search, then checks loaded scenes, the globals and saved prefs. Every test
 * here calls Boot first, and Restart starts the game again with saved values kept, so a check
 * after it shows what persisted. The flows run from the start screen through team and field select
 * to the briefing and game scenes, plus the garage and store. Coin sums count from the 20000 that
 * a fresh boot holds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using RensaVex;
using UnityEngine;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class MenuSceneTests
    {
        /// <summary>
        /// A property rather than a field, so every read calls getInstance again and sees the
        /// globals as they stand after a Restart.
        /// </summary>
        static RensaVexGameGlobals Globals => RensaVexGameGlobals.getInstance();

        /// <summary>
        /// Regex.Escape makes the text match literally, and Matches counts hits that do not
        /// overlap, so Count(screen, "teamName:") gives the number of listed teams.
        /// </summary>
        static int Count(string screen, string what) => Regex.Matches(screen, Regex.Escape(what)).Count;

        /// <summary>
        /// The bar is compared by the width of its image's RectTransform, and each upgrade bought
        /// adds 10 to it.
        /// </summary>
        static float BarWidth(string bar) =>
            GameObject.Find(bar).GetComponent<PlayerParameterProgressBar>().imageProgressBar.rectTransform.sizeDelta.x;

        /// <summary>A quick match of Argentina against Spain, on to the field list, waiting out its first load.</summary>
        static string ToFieldSelect()
        {
            Do("StartSceneScript playQuickMatchGame");
            Do("TeamSelectItem#1 selectTeam");
            Do("TeamSelectItem#38 selectTeam");
            Do("TeamSelectSceneScript goToFieldSelectScene");
            // The screen is taken after the wait because, as the championship test shows,
            // goToBriefingScene is ignored while the field list is still loading.
            return Do("wait 0.5");
        }

        [Fact]
        public void QuickMatchPicksMyTeamThenAnotherOpponentAndGoesOnOnlyWithBoth()
        {
            Boot();
            string screen = Do("StartSceneScript playQuickMatchGame");
            // A quick match first asks for my team, over a list of 45 teams.
            Assert.Contains("whichTeamAlert: select your team", screen);
            Assert.Equal(45, Count(screen, "teamName:"));

            screen = Do("TeamSelectItem#1 selectTeam");
            Assert.Contains("whichTeamAlert: select opponent team", screen);
            Assert.Contains("textMyTeamNameQuickMatch: Argentina\n  textMyTeamWorldRankQuickMatch: worldrank:1", screen);
            Assert.Contains("flagMyTeamQuickMatch=1", screen);
            // Picking Argentina again as the opponent shows no opponent, and going on with one
            // team leaves team select as the only loaded scene.
            Assert.DoesNotContain("textOppTeamName", Do("TeamSelectItem#1 selectTeam"));
            Do("TeamSelectSceneScript goToFieldSelectScene");
            Assert.Equal(new[] { "teamSelectScene" }, Engine.loadedScenes);

            screen = Do("TeamSelectItem#38 selectTeam");
            Assert.Contains("textOppTeamNameQuickMatch: Spain", screen);
            Assert.Contains("textOppTeamWorldRankQuickMatch: worldrank:2", screen);
            Assert.Contains("flagOppTeamQuickMatch=2", screen);
            // Once Spain is picked as the opponent, the play button appears.
            Assert.Contains("buttons: playButton", screen);
            // The chooser can be switched back, but with Spain already the opponent, picking it
            // for my own side leaves Argentina in place.
            Assert.Contains("whichTeamAlert: select your team", Do("TeamSelectSceneScript setChooseMyTeamStatus"));
            Assert.Contains("textMyTeamNameQuickMatch: Argentina", Do("TeamSelectItem#38 selectTeam"));
            Assert.Contains("whichTeamAlert: select opp team", Do("TeamSelectSceneScript setChooseOppTeamStatus"));

            // Refilling the panel with false lists 72 teams instead of 45, Wales among them.
            screen = Do("TeamSelectSceneScript fillTeamSelectPanel false");
            Assert.Equal(72, Count(screen, "teamName:"));
            Assert.Contains("teamName: Wales", screen);
            // With both picks made, going on reaches field select, and both long names are stored
            // in the globals.
            Do("TeamSelectSceneScript goToFieldSelectScene");
            Assert.Equal("fieldSelectScene", Engine.activeScene);
            Assert.Equal(("Argentina", "Spain"), (Globals.selectedMyFootballTeam.longName, Globals.selectedOppFootballTeam.longName));
        }

        [Fact]
        public void ChampionshipTakesOnePickAndTheFieldChoiceCreatesTheRunTheBriefingShows()
        {
            Boot();
            // A championship with no pick yet cannot leave team select, though the start screen
            // can still be reached.
            Do("StartSceneScript playChampionShipGame");
            Do("TeamSelectSceneScript goToFieldSelectScene");
            Assert.Equal("teamSelectScene", Engine.activeScene);
            Assert.Contains("startScene", Do("TeamSelectSceneScript goToStartScene"));
            Do("StartSceneScript playChampionShipGame");
            // A championship takes a single pick, shows no alert and uses its own panel.
            string screen = Do("TeamSelectItem#1 selectTeam");
            Assert.Contains("textMyTeamNameChampMatch: Argentina\n  textMyTeamWorldRankChampMatch: worldrank:1", screen);
            Assert.DoesNotContain("whichTeamAlert", screen);
            Assert.Contains("panelChampMatch", screen);
            Do("TeamSelectSceneScript goToFieldSelectScene");
            // Before the half-second wait the briefing button is ignored, so field select stays
            // active.
            Do("FieldSelectSceneScript goToBriefingScene");
            Assert.Equal("fieldSelectScene", Engine.activeScene);

            Do("wait 0.5");
            screen = Do("FieldSelectSceneScript goToBriefingScene");
            Assert.Contains("textMyTeamName: Argentina", screen);
            Assert.Contains("textGameType: CHAMPIONSHIP\n  textGameDay: day1\n  textFieldName: Beginner 1x1 CUP", screen);
            Assert.Contains("buttons: tableButton", screen);
            // The run chooses the opponent, so the test reads it back from the globals and checks
            // it against the briefing; creating the run saves the continue flag as 1.
            string opponent = Globals.selectedOppFootballTeam.longName;
            Assert.Contains("textOppTeamName: " + opponent, screen);
            Assert.Equal(1, JalderenPlayerPrefs.GetInt("gChampGameContinue", 0));

            // Leaving the briefing lands on a screen with the continue and new championship
            // buttons. After Restart, continuing shows the same opponent, so the run was saved.
            Assert.Contains("buttons: continueChampShipButton, newChampShipButton", Do("BriefingSceneScript goToFieldSelectScene"));
            Restart();
            Assert.Contains("textOppTeamName: " + opponent, Do("StartSceneScript continueChampionShipGame"));
            // When Shell.Run's result is not null it must name the table scene. When it is null,
            // the loaded scene names joined by commas must include that scene.
            string error = Shell.Run("BriefingSceneScript goToTableScene");
            Assert.Contains("tableGroupsScene", error ?? string.Join(",", Engine.loadedScenes));
        }

        [Fact]
        public void FieldsShowTheirFactsAndAnUnlockedOneIsSelectedAndRemembered()
        {
            Boot();
            string screen = ToFieldSelect();
            // Ten field items are listed, and the first field's facts are shown in full.
            Assert.Equal(10, Count(screen, "fieldImage=field"));
            Assert.Contains("textFieldName: Beginner 1x1 CUP\n  textFieldPlayerCount: 1 player\n  textFieldSize: 14mx25m\n"
                + "  textFieldHalfTime: 2:00 mins\n  textFieldMagnet: magnet / exits\n  textFieldHardness:  beginner", screen);
            Assert.Contains("textFieldPlayerCount: 2 players", Do("FieldSelectSceneScript selectNextField"));

            // Item #6 selects 4x4 CUP with image field07. The scene line then lists field1_ffs,
            // field2_ffs and field4_ffs beside field select, and exactly one object carries the
            // fieldSelectObjs tag.
            screen = Do("FieldSelectItem#6 selectField");
            Assert.Contains("textSelectedFieldName: 4x4 CUP", screen);
            Assert.Contains("textFieldHalfTime: 3:00 mins", screen);
            Assert.Contains("imageSelectedField=field07", screen);
            Assert.Contains("fieldSelectScene + field1_ffs + field2_ffs + field4_ffs", screen);
            Assert.Single(GameObject.FindGameObjectsWithTag("fieldSelectObjs"));

            // Browsing to the locked 6x6 CUP shows its 100000 price and lock image but keeps 4x4
            // CUP selected, and stepping back shows no lock.
            screen = Do("FieldSelectSceneScript selectNextField");
            Assert.Contains("textFieldName: 6x6 CUP", screen);
            Assert.Contains("textSelectedFieldName: 4x4 CUP", screen);
            Assert.Contains("textButtonCash: 100000", screen);
            Assert.Contains("lockImage", screen);
            Assert.DoesNotContain("lockImage", Do("FieldSelectSceneScript selectPreviousField"));

            // The selection survives a Restart and is back in the globals.
            Restart();
            Assert.Contains("textSelectedFieldName: 4x4 CUP", ToFieldSelect());
            Assert.Equal("4x4 CUP", Globals.selectedField.name);
        }

        [Fact]
        public void EnoughCoinsBuyAFieldForGoodAfterTheConfirmation()
        {
            Boot();
            // The coins are written and then the game is restarted so that the new balance is the
            // one loaded. Buying the 100000 field out of 120000 leaves 20000.
            JalderenPlayerPrefs.SetInt("gTotalCoins", 120000);
            Restart();
            ToFieldSelect();
            Do("FieldSelectItem#7 selectField");
            string screen = Do("FieldSelectSceneScript buyFieldButton");
            Assert.Contains("textProductName: 6x6 CUP\n  textCoins: 100000", screen);
            Assert.Contains("buyItemCoinsPanel(Clone)", screen);
            // dontBuy closes the popup without a purchase, so the buy button is pressed again
            // before buyPlease.
            Assert.DoesNotContain("buyItemCoinsPanel", Do("BuyItemCoinsAlertPanelScript dontBuy"));

            Do("FieldSelectSceneScript buyFieldButton");
            screen = Do("BuyItemCoinsAlertPanelScript buyPlease");
            Assert.Contains("textgTotalCash: 20000", screen);
            Assert.Contains("textSelectedFieldName: 6x6 CUP", screen);
            Assert.DoesNotContain("lockImage", screen);
            // The saved field08 flag and gFieldList[7] both refer to the field bought here, and
            // the unlock persists across Restart.
            Assert.Equal(1, JalderenPlayerPrefs.GetInt("field08", 0));
            Restart();
            Assert.False(RensaVexFieldManager.getInstance().gFieldList[7].isLocked);
            Assert.Equal(20000, Globals.getTotalCoins());
        }

        [Fact]
        public void TooFewCoinsShowTheShortfallAndLeadToTheStore()
        {
            Boot();
            ToFieldSelect();
            // Item #9 costs more than the 20000 starting coins, so the not-enough panel appears
            // showing 180000 instead of the buy popup.
            Do("FieldSelectItem#9 selectField");
            string screen = Do("FieldSelectSceneScript buyFieldButton");
            Assert.Contains("notEnoughCoinsPanel(Clone)", screen);
            Assert.Contains("textCoins: 180000", screen);

            // Its buy button swaps that panel for the store, while the field stays locked and no
            // coins are spent.
            screen = Do("NotEnoughCoinsAlertPanelScript buyPlease");
            Assert.Contains("storeGUIPanel(Clone)", screen);
            Assert.DoesNotContain("notEnoughCoinsPanel", screen);
            Assert.True(RensaVexFieldManager.getInstance().gFieldList[9].isLocked);
            Assert.Equal(20000, Globals.getTotalCoins());
        }

        [Fact]
        public void BriefingDrawsBothLineUpsForTheFieldAndKeepsTheChosenColour()
        {
            Boot();
            ToFieldSelect();
            Do("FieldSelectItem#6 selectField");
            string screen = Do("FieldSelectSceneScript goToBriefingScene");
            // A quick match briefing shows both names, the game type and the field, with flags 1
            // and 2 for the two sides.
            Assert.Contains("textMyTeamName: Argentina\n  textOppTeamName: Spain\n  textGameType: QUICK MATCH\n  textFieldName: 4x4 CUP", screen);
            Assert.Contains("flagMyTeamChampMatch=1, flagOppTeamChampMatch=2", screen);
            // The 4x4 field gives each side four player types, and every car in my lineup is
            // unlocked.
            EPlayerType[] mine = Globals.selectedMyFootballTeam.playerTypes;
            Assert.Equal(4, mine.Length);
            Assert.Equal(4, Globals.selectedOppFootballTeam.playerTypes.Length);
            Assert.All(mine, t => Assert.False(PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[(int)t].isLocked));
            var items = (BriefingPlayerItem[])Object.FindObjectsOfType(typeof(BriefingPlayerItem));
            // Each briefing item's car is named from its type plus one, in two digits and in
            // lineup order: type 0 gives car01(Clone) and type 5 gives car06(Clone).
            Assert.Equal(mine.Select(t => "car" + ((int)t + 1).ToString("00") + "(Clone)"), items.Select(i => i.player.name));

            // Colour 4 is saved under selPlyCol and becomes ORANGE for my team only. A colour
            // picked in the garage, here 2 as GREEN, is also kept on return.
            Do("BriefingSceneScript changeColor 4");
            Assert.Equal(4, JalderenPlayerPrefs.GetInt("selPlyCol", 1));
            Assert.Equal(EPlayerColor.ORANGE, Globals.selectedMyFootballTeam.selectedPlayerColor);
            Assert.NotEqual(EPlayerColor.ORANGE, Globals.selectedOppFootballTeam.selectedPlayerColor);

            Do("BriefingSceneScript goToGarageScene");
            Do("GarageSceneScript changeColor 2");
            Do("GarageSceneScript goToPreviousScene");
            Assert.Equal(EPlayerColor.GREEN, Globals.selectedMyFootballTeam.selectedPlayerColor);
            Assert.Contains("fieldSelectScene", Do("BriefingSceneScript goToFieldSelectScene"));
            Do("wait 0.5");
            Do("FieldSelectSceneScript goToBriefingScene");
            Do("wait 0.5");
            // As at the table scene, either Shell.Run's text or, when it is null, the loaded scene
            // list must name gameScene.
            string error = Shell.Run("BriefingSceneScript goToGameScene");
            Assert.Contains("gameScene", error ?? string.Join(",", Engine.loadedScenes));
        }

        [Fact]
        public void SwipingABriefingCarUpChangesItToTheNextUnlockedTypeThatMyTeamFields()
        {
            Boot();
            ToFieldSelect();
            Do("FieldSelectItem#5 selectField");
            string screen = Do("FieldSelectSceneScript goToBriefingScene");
            PlayerCapabilityData[] cars = PlayerCapabilityDataManager.getInstance().playerCapabilityDataList;
            EPlayerType[] mine = Globals.selectedMyFootballTeam.playerTypes;
            // index is the first car in my lineup with an unlocked type after its own, and next is
            // the first such type. If mine[index] is 2, type 3 is locked and type 4 is not, next
            // is 4 and the new car is car05.
            int index = Enumerable.Range(0, mine.Length).First(i => cars.Skip((int)mine[i] + 1).Any(c => !c.isLocked));
            int next = Enumerable.Range((int)mine[index] + 1, cars.Length).First(t => !cars[t].isLocked);
            // The briefing screen lists each slot as its index, its car and "at x, y", and those
            // coordinates are where the touch starts.
            Match at = Regex.Match(screen, index + @" car\d\d at ([\d.]+), ([\d.]+)");
            // a finger put down on the car, then moved up
            Do("touch " + at.Groups[1] + " " + at.Groups[2]);
            Do("touch " + at.Groups[1] + " " + at.Groups[2] + " 0 20");
            Do("release");
            string car = "car" + (next + 1).ToString("00");
            // Half a second later that slot shows the new car, and the game scene spawns it for
            // the same slot index.
            Assert.Contains(index + " " + car + " at", Do("wait 0.5"));
            Do("BriefingSceneScript goToGameScene");
            Assert.Contains(car + "(Clone)True-" + index, Do("wait 0.5"));
        }

        [Fact]
        public void GarageStepsThroughTheCarsWithTheirFactsAndBars()
        {
            Boot();
            string screen = Do("StartSceneScript goToGarageScene");
            // The garage opens on an offence car of weight 1500, whose four bars are 90, 50, 60
            // and 80 wide.
            Assert.Contains("textCarPosition: offence\n  textCarWeight: 1500", screen);
            Assert.Equal((90, 50, 60, 80), (BarWidth("speedProgressBar"), BarWidth("magnetProgressBar"), BarWidth("shootProgressBar"), BarWidth("nitroProgressBar")));
            Assert.Contains("textCarPosition: offence", Do("GarageSceneScript loadPreviousPlayer"));

            // Next moves to car02, a midfielder. Twenty-five more steps reach car26, an offence
            // car with a 130-wide speed bar.
            Assert.Contains("textCarPosition: midfielder\n  textCarWeight: 1550", Do("GarageSceneScript loadNextPlayer"));
            Assert.Equal("car02(Clone)", Object.FindObjectOfType<GaragePlayerItem>().player.name);
            for (int i = 0; i < 25; i++) screen = Do("GarageSceneScript loadNextPlayer");
            Assert.Contains("textCarPosition: offence\n  textCarWeight: 1550", screen);
            Assert.Equal("car26(Clone)", Object.FindObjectOfType<GaragePlayerItem>().player.name);
            Assert.Equal(130, BarWidth("speedProgressBar"));
            // Leaving the garage leaves the start scene as the only loaded scene.
            Do("GarageSceneScript goToPreviousScene");
            Assert.Equal(new[] { "startScene" }, Engine.loadedScenes);
        }

        [Fact]
        public void ALockedCoinCarShowsItsPriceAndIsBoughtThroughThePopup()
        {
            Boot();
            Do("StartSceneScript goToGarageScene");
            string screen = "";
            // Five steps from car01 reach car06, index 5. It is locked and priced at 10000 coins,
            // so no upgrade button is shown.
            for (int i = 0; i < 5; i++) screen = Do("GarageSceneScript loadNextPlayer");
            Assert.Contains("buttonBuyItemWithCoinsText: 10000", screen);
            Assert.Contains("imageLocker", screen);
            Assert.DoesNotContain("buttonUpgrade", screen);

            Assert.Contains("textProductName: car06\n  textCoins: 10000", Do("GarageSceneScript buyPlayer"));
            // Buying it leaves 20000 minus 10000, shows the four upgrade buttons, and the car
            // stays unlocked after Restart.
            screen = Do("BuyItemCoinsAlertPanelScript buyPlease");
            Assert.Contains("textgTotalCash: 10000", screen);
            Assert.Contains("buttons: buttonUpgradeSpeed, buttonUpgradeBallMagnet, buttonUpgradeShootKick, buttonUpgradeNitroJump\n", screen);
            Assert.DoesNotContain("imageLocker", screen);
            Restart();
            Assert.False(PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[5].isLocked);
        }

        [Fact]
        public void EachUpgradeSellsFiveMorePointsForThePriceShownAndKeepsThem()
        {
            Boot();
            Do("StartSceneScript goToGarageScene");
            // Each tuple gives the updateGrade method suffix, the label in the popup, the prefs
            // key of the points and the bar that shows them.
            var upgrades = new[] { ("Speed", "SPEED", "cspd_0", "speedProgressBar"), ("BallMagnet", "MAGNET", "cbmf_0", "magnetProgressBar"),
                ("ShootKickAccuracy", "SHOOT", "cskp_0", "shootProgressBar"), ("NitroJump", "NITRO", "cnjr_0", "nitroProgressBar") };
            int coins = 20000;
            foreach (var (method, label, key, bar) in upgrades)
            {
                float width = BarWidth(bar);
                Assert.Contains("textProductName: +5 " + label + "\n  textCoins: 2000", Do("GarageSceneScript updateGrade" + method));
                string screen = Do("BuyItemCoinsAlertPanelScript buyPlease");
                Assert.Contains("textgTotalCash: " + (coins -= 2000), screen);
                // The saved points are half the bar width plus five. A 90-wide speed bar saves 45
                // + 5 = 50 and grows to 100, while coins fall by 2000 a time to 12000.
                Assert.Equal((int)width / 2 + 5, JalderenPlayerPrefs.GetInt(key, 0));
                Assert.Equal(width + 10, BarWidth(bar));
            }
            // After one purchase each, the speed and magnet upgrades are priced at 4000.
            Assert.Contains("textButtonUpgradeSpeed: 4000\n  textButtonUpgradeBallMagnet: 4000", Shell.Screen());
        }

        [Fact]
        public void TheStoreListsWhatTheStandInAnswersAndNoPurchaseIsGranted()
        {
            Boot();
            Do("StartSceneScript goToGarageScene");
            string screen = Do("GarageSceneScript openStoreGUIPanel");
            // With no product prices available, the store texts read no price.
            Assert.Contains("textCash100000: no price", screen);
            Assert.Contains("textCashDoubler: no price\n  textRemoveAds: no price", screen);
            Do("StorePanelScript purchaseConsumableProduct com.autoball.800000");
            screen = Do("StorePanelScript purchaseNonConsumableProduct com.autoball.cashdoubler");
            // Neither purchase changes the 20000 coins or sets the cash doubler, and both product
            // buttons stay.
            Assert.Contains("textgTotalCash: 20000", screen);
            Assert.Contains("buttonCashDoubler, buttonRemoveAds", screen);
            Assert.False(Globals.getCashDoublerProductPurchased());
            Assert.DoesNotContain("storeGUIPanel", Do("StorePanelScript destroyThisPanel"));

            // Twenty-one steps from car01 reach car22, index 21, which is sold only in-app. Its
            // buy button leaves the locker shown, the car locked and car22 unsaved.
            for (int i = 0; i < 21; i++) screen = Do("GarageSceneScript loadNextPlayer");
            Assert.Contains("buttonBuyItemWithInAppText: no price", screen);
            Assert.Contains("imageLocker", Do("GarageSceneScript buyPlayer"));
            Assert.True(PlayerCapabilityDataManager.getInstance().playerCapabilityDataList[21].isLocked);
            Assert.Equal(0, JalderenPlayerPrefs.GetInt("car22", 0));
        }
    }
}
