/*
 * Drives the cup through the game's own scene script commands, reading each screen as text, from
 * the draw through the group days and knock-out rounds to the final or elimination, and checks
 * what is saved. Every test starts with NewCup, which boots afresh and walks the selection screens
 * up to the briefing. Result then ends a day by calling the manager's end-of-match steps directly
 * and opening the result screen, so most days pass without driving cars. Cup is fetched anew on
 * each use, so nulling the singleton swaps in a fresh manager.
 */
using System.Linq;
using JalderenUtils;
using RensaVex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class ChampionshipTests
    {
        static RensaVexChampionShipManager Cup => RensaVexChampionShipManager.getInstance();

        /// <summary>A new cup for Argentina on the beginner 1x1 field, through the screens, up to the briefing.</summary>
        static string NewCup()
        {
            Boot();
            Do("StartSceneScript playChampionShipGame");
            Do("TeamSelectItem#1 selectTeam");
            Do("TeamSelectSceneScript goToFieldSelectScene");
            Do("wait 0.5");
            // The briefing screen's text is returned for the caller to inspect.
            return Do("FieldSelectSceneScript goToBriefingScene");
        }

        static ChampionShipMatch[] Today() => Cup.gGroupMatchList.Where(m => m.whichDay == Cup.gGameDay).ToArray();

        /// <summary>Ends the day's match as the match does, then lands on the day's result screen.</summary>
        static void Result(int mine, int theirs)
        {
            Cup.matchFinished(mine, theirs);
            Cup.calcutateScoresAndEarnedCash(500, mine, theirs, 20, 10);
            SceneManager.LoadScene("championShipMatchFinishedScene");
            Do("wait 0.1");
        }

        [Fact]
        public void ANewCupDraws32TeamsInto8GroupsOf4WithMyTeamAndSavesIt()
        {
            NewCup();
            Assert.Equal(32, Cup.gTeamList.Length);
            Assert.All(Enumerable.Range(1, 8), g => Assert.Equal(4, Cup.gTeamList.Count(t => t.group == g)));
            Assert.Equal(32, Cup.gTeamList.Select(t => t.footballTeam.longName).Distinct().Count());
            Assert.Equal("Argentina", Cup.gTeamList[Cup.gMyTeamId].footballTeam.longName);
            Assert.Equal(Cup.gMyGroupId, Cup.gTeamList[Cup.gMyTeamId].group);
            // Four teams per group give 6 pairings, and 8 groups give the 48 group matches.
            Assert.Equal(48, Cup.gGroupMatchList.Length);
            Assert.All(Cup.gGroupMatchList, m => Assert.Equal(m.team1.group, m.team2.group));
            // Two of my group's six matches fall on day one, so its pairings spread over three
            // days.
            Assert.Equal(2, Today().Count(m => m.whichGroup == Cup.gMyGroupId));
            Assert.Equal(1, JalderenPlayerPrefs.GetInt("gChampGameContinue", 0));
            // The 48 matches joined with '|' leave 47 separators, and the 32 teams joined with '-'
            // leave 31.
            Assert.Equal(47, JalderenPlayerPrefs.GetString("gGroupMatchList", "").Count(c => c == '|'));
            Assert.Equal(31, JalderenPlayerPrefs.GetString("gTeamListFootballTeams", "").Count(c => c == '-'));
        }

        [Fact]
        public void ADayIsPlayedAsAMatchAndItsResultIsScoredPaidAndShown()
        {
            string briefing = NewCup();
            Assert.Contains("textGameType: CHAMPIONSHIP\n  textGameDay: day1", briefing);
            int coins = RensaVexGameGlobals.getInstance().getTotalCoins();
            // The short half time is expected to let the match end within the 40-second wait
            // below.
            RensaVexGameGlobals.getInstance().selectedField.halfTime = 2;
            Do("wait 0.5");
            Do("BriefingSceneScript goToGameScene");
            Do("wait 1");
            Assert.Contains("textGameTypeAndDay: CHAMP.-day1", Host.Shell.Screen());
            Do("wait 40");

            Assert.Equal(new[] { "championShipMatchFinishedScene" }, Engine.loadedScenes);
            string screen = Host.Shell.Screen();
            Assert.Contains("textGameDay: Day1", screen);
            Assert.Contains("textEarnedCash: " + Cup.lastMatchEarnedCash, screen);
            Assert.Contains("textTotalChampScore: " + Cup.gTotalChampshipGameScore, screen);
            Assert.Equal(coins + Cup.lastMatchEarnedCash, RensaVexGameGlobals.getInstance().getTotalCoins());
            // The last reported score is the cup total, paired with the first leaderboard key.
            Assert.Equal((Cup.gTotalChampshipGameScore, "LEADERBOARD_ID_01"), JalderenSocialUtil.getInstance().reportedScores.Last());
            Assert.Equal(2, Cup.gGameDay);
            // Every day-one match, including other groups' matches, is expected to be marked
            // played.
            Assert.All(Cup.gGroupMatchList.Where(m => m.whichDay == 1), m => Assert.Equal(1, m.status));
            Assert.Contains("textGameDay: day2", Do("ChampionShipMatchFinishedSceneScript continueChampionship"));
        }

        [Fact]
        public void TheTablesShowTheGroupsInOrderAndTheKnockOutRoundsAsFarAsTheyAreSet()
        {
            NewCup();
            Result(3, 0);
            string table = Do("ChampionShipMatchFinishedSceneScript goToTableScene");
            string group = Cup.getGroupName(Cup.gMyGroupId);
            Assert.Contains("textGroupName: " + group, table);
            // Team names must appear in the manager's sorted order for my group.
            Assert.Equal(Cup.getGroupTeamsSorted(Cup.gMyGroupId).Select(t => "  textTeamName: " + t.footballTeam.longName),
                table.Split('\n').Where(l => l.StartsWith("  textTeamName")));
            // A 3-0 win is expected to show 3 points, one win, 3 goals for, none against and a
            // goal difference of 3.
            Assert.Contains("textTeamName: Argentina\n  textPts: 3\n  textWon: 1\n  textDraw: 0\n  textLost: 0\n  textF: 3\n  textA: 0\n  textGD: 3", table);
            // There is one separator per match shown: my group's two day-one matches.
            Assert.Equal(2, table.Split('\n').Count(l => l == "  teamScoreSeperator: -"));
            // Eight presses reach GROUP A from any of the eight groups as long as the table stops
            // at the first one; one press forward then shows GROUP B.
            for (int i = 0; i < 8; i++) table = Do("TableGroupsSceneScript previousGroup");
            Assert.Contains("textGroupName: GROUP A", table);
            Assert.Contains("textGroupName: GROUP B", Do("TableGroupsSceneScript nextGroup"));
            Assert.Contains("championShipMatchFinishedScene", Do("TableGroupsSceneScript goToPreviousScene").Split('\n')[0]);

            // Days two and three and the round of 16 are won, so the next table is expected to be
            // the knock-out one.
            Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            Result(2, 0);
            Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            Result(2, 0);
            Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            Result(1, 0);
            table = Do("ChampionShipMatchFinishedSceneScript goToTableScene");
            Assert.Contains("tableFinalsScene", table.Split('\n')[0]);
            // The names cover the 16 round-of-16 teams and the 8 quarter-finalists, but the score
            // lines cover only the 8 round-of-16 matches, two each.
            Assert.Equal(16 + 8, table.Split('\n').Count(l => l.StartsWith("  teamName")));
            Assert.Equal(16, table.Split('\n').Count(l => l.StartsWith("  teamScore")));
            Assert.Contains("teamName1: " + Cup.gQuarterFinalsMatchList[0].team1.footballTeam.longName, table);
        }

        [Fact]
        public void WinningEveryRoundLeadsThroughTheKnockOutsToTheCupAndItsBonus()
        {
            NewCup();
            // Each entry is the briefing expected after a 4-1 win; these six wins plus the final
            // make seven matches.
            string[] days = { "day2", "day3", "round of 16", "quarter finals", "semi finals", "finals" };
            foreach (string next in days)
            {
                Result(4, 1);
                Assert.Contains("textGameDay: " + next, Do("ChampionShipMatchFinishedSceneScript continueChampionship"));
            }
            Assert.True(Cup.isIamInFinals);
            int coins = RensaVexGameGlobals.getInstance().getTotalCoins();
            // Coins are read just before the 2-1 final, so the gain checked below is this match's
            // cash plus the cup's.
            Result(2, 1);
            int total = Cup.gTotalChampshipGameScore;
            string screen = Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            // Winning the cup is expected to add a 20,000,000 bonus to the score and pay 20,000
            // coins.
            Assert.Contains("textResult: 1\n  textExtraBonus: 20000000\n  textTotalScore: " + (total + 20000000) + "\n  textEarnedCash: 20000", screen);
            Assert.Equal(coins + Cup.lastMatchEarnedCash + 20000, RensaVexGameGlobals.getInstance().getTotalCoins());
            Assert.Equal(total + 20000000, JalderenSocialUtil.getInstance().reportedScores.Last().score);
            // The saved continue flag is cleared, so there is no cup left to resume.
            Assert.Equal(0, JalderenPlayerPrefs.GetInt("gChampGameContinue", 1));
            Assert.Contains("startScene", Do("ChampionShipFinalsFinishedSceneScript goToStartScene").Split('\n')[0]);
        }

        [Fact]
        public void LosingTheWholeGroupEliminatesMeAndTheCupEndsAtTheStartScreen()
        {
            NewCup();
            for (int day = 1; day <= 3; day++)
            {
                Result(0, 9);
                // There is no continue after the third day; the press below finds the button
                // dimmed to half alpha.
                if (day < 3) Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            }
            Assert.True(Cup.isAmIEliminated);
            Assert.DoesNotContain(Cup.gRound16MatchList, m => m.team1.id == Cup.gMyTeamId || m.team2.id == Cup.gMyTeamId);
            Assert.Contains("continueChampShipButton (alpha 0.5)", Do("ChampionShipMatchFinishedSceneScript continueChampionship"));
        }

        [Fact]
        public void ACupContinuedAfterARestartPicksUpTheNextDayWithItsStandings()
        {
            NewCup();
            Result(1, 1);
            Do("ChampionShipMatchFinishedSceneScript continueChampionship");
            Result(2, 0);
            // Takes a snapshot of the points, goals for and goals against of all 32 teams, to
            // compare after the restart.
            string standings = string.Join(",", Cup.gTeamList.Select(t => t.pts + "/" + t.f + "/" + t.a));
            string opponent = Cup.getOppFootballTeam().longName;
            Restart();
            Assert.Contains("buttons: continueChampShipButton, newChampShipButton", Host.Shell.Screen());
            string briefing = Do("StartSceneScript continueChampionShipGame");
            Assert.Contains("textGameDay: day3", briefing);
            Assert.Contains("textOppTeamName: " + opponent, briefing);
            Assert.Equal(standings, string.Join(",", Cup.gTeamList.Select(t => t.pts + "/" + t.f + "/" + t.a)));
            // The cup's field is restored along with the standings.
            Assert.Equal("Beginner 1x1 CUP", RensaVexGameGlobals.getInstance().selectedField.name);
        }

        [Fact]
        public void GroupOrderGoesByPointsThenGoalDifferenceThenListPosition()
        {
            NewCup();
            int[] ids = Cup.gTeamList.Where(t => t.group == 1).Select(t => t.id).ToArray();
            (int pts, int f, int a)[] rows = { (3, 2, 2), (6, 1, 0), (3, 5, 1), (3, 2, 2) };
            for (int i = 0; i < 4; i++) (Cup.gTeamList[ids[i]].pts, Cup.gTeamList[ids[i]].f, Cup.gTeamList[ids[i]].a) = rows[i];
            Assert.Equal(new[] { ids[1], ids[2], ids[0], ids[3] }, Cup.getGroupTeamsSorted(1).Select(t => t.id));
        }

        [Fact]
        public void RoundOf16TakesTheTopTwoOfEachGroupIntoMirroredMatchesAndTheRestAreOut()
        {
            NewCup();
            // Each team's points are set to its id, so no two teams tie and each group's top two
            // are plain; my team gets 0 and is expected to go out.
            foreach (ChampionShipTeam t in Cup.gTeamList) Cup.gTeamList[t.id].pts = t.id == Cup.gMyTeamId ? 0 : t.id;
            for (int i = 0; i < Cup.gGroupMatchList.Length; i++) Cup.gGroupMatchList[i].status = 1;
            Cup.gGameDay = 3;
            // With every group match played and day 3 set, finishing the day's match is expected
            // to draw the round of 16.
            Cup.matchFinished(0, 1);
            for (int g = 1; g <= 8; g++)
                Assert.Equal(Cup.gTeamList.Where(t => t.group == g).OrderByDescending(t => t.pts).Take(2).Select(t => t.id).OrderBy(i => i),
                    new[] { Cup.gRound16MatchList[g - 1].team1.id, Cup.gRound16MatchList[8 - g].team2.id }.OrderBy(i => i));
            Assert.True(Cup.isAmIEliminated);
            Assert.False(Cup.gChampGameContinue);
        }

        [Fact]
        public void InTheLastTwoMatchesOnlyAWinKeepsMeIn()
        {
            NewCup();
            // On day 8 a 2-2 draw is expected to put me out, while on day 7 a 3-2 win is not.
            Cup.gGameDay = 8;
            (Cup.myMatchGoalScore, Cup.opponentMatchGoalScore) = (2, 2);
            Assert.True(Cup.amIEliminated());
            Cup.gGameDay = 7;
            (Cup.myMatchGoalScore, Cup.opponentMatchGoalScore) = (3, 2);
            Assert.False(Cup.amIEliminated());
        }

        [Fact]
        public void MatchListsSurviveTheSaveAndLoadRoundTrip()
        {
            NewCup();
            Result(3, 2);
            Cup.gGameDay = 3;
            Cup.matchFinished(1, 0);
            // Every field of every group and round-of-16 match, in list order, is joined into one
            // string to compare.
            string Lists(RensaVexChampionShipManager m) => string.Join("|", m.gGroupMatchList.Concat(m.gRound16MatchList)
                .Select(x => $"{x.team1.id}-{x.team1Score}-{x.team2.id}-{x.team2Score}-{x.whichDay}-{x.whichGroup}-{x.status}-{x.team1.footballTeam.longName}"));
            string before = Lists(Cup);
            // Nulling the singleton makes the next Cup a fresh manager, so the comparison sees
            // only what the load restores.
            RensaVexChampionShipManager.championShipManager = null;
            Cup.loadPreviousChampionshipData();
            Assert.Equal(before, Lists(Cup));
            // The quarter-finals are not drawn yet, so they are expected to come back unset.
            Assert.Null(Cup.gQuarterFinalsMatchList);
        }
    }
}
