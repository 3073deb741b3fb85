/*
 * Plays real matches of the game scene on a freshly booted run. StartMatch fills the shared game
 * globals with a game type, a field and two teams, loads gameScene and steps frames until the
 * teams are set up. Each test then advances time with engine frames or host commands and reads the
 * match state and the host's screen text. The globals and managers are singletons reached through
 * getInstance, so every test calls Boot first to start over on an empty prefs file. The My and Opp
 * helpers and BallIntoGoal all reach the teams through the GameController that StartMatch returns.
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
    public class MatchTests
    {
        /// <summary>
        /// A quick match on field n of the catalogue, its half time cut short; with a car prefab,
        /// every player of both teams is that car.
        /// </summary>
        internal static GameController StartMatch(int fieldIndex, int halfTime, EGameType type = EGameType.QUICKMATCH, System.Func<Transform> car = null)
        {
            RensaVexGameGlobals g = RensaVexGameGlobals.getInstance();
            g.selectedGameType = type;
            g.selectedField = RensaVexFieldManager.getInstance().gFieldList[fieldIndex];
            g.selectedField.halfTime = halfTime;
            // Only a quick match picks the first two catalogue teams. Any other game type must
            // already have both teams chosen in the globals before this is called.
            if (type == EGameType.QUICKMATCH)
            {
                FootballTeam[] teams = RensaVexChampionShipManager.getInstance().gFootballTeamList;
                g.selectedMyFootballTeam = teams[0];
                g.selectedOppFootballTeam = teams[1];
            }
            // Each side gets 11 player types cycling through five values: 0–4 for mine and 5–9 for
            // the opponents. For example, opponent index 7 gets type 5 + 7 % 5 = 7.
            g.selectedMyFootballTeam.playerTypes = Enumerable.Range(0, 11).Select(i => (EPlayerType)(i % 5)).ToArray();
            g.selectedOppFootballTeam.playerTypes = Enumerable.Range(0, 11).Select(i => (EPlayerType)(5 + i % 5)).ToArray();
            SceneManager.LoadScene("gameScene");
            Engine.Frame();
            // the scene is built; its teams initialize in a FixedUpdate once the stadium has loaded
            if (car != null)
            {
                // car() is called once and that one transform is repeated 26 times, so every
                // player slot of both teams gets the same prefab.
                Transform[] cars = Enumerable.Repeat(car(), 26).ToArray();
                foreach (Team team in (Team[])Object.FindObjectsOfType(typeof(Team))) team.playerPrefabs = cars;
            }
            // 0.18 s covers the stadium load and the FixedUpdate in which the teams initialize, so
            // the returned controller already has both teams.
            Engine.Run(0.18f);
            return Object.FindObjectOfType<GameController>();
        }

        static Team My(GameController gc) => gc.myTeamAI.getTeam();
        static Team Opp(GameController gc) => gc.oppTeamAI.getTeam();

        /// <summary>Drops the ball into the goal at that end of the pitch (+1 is my goal).</summary>
        static void BallIntoGoal(GameController gc, float side)
        {
            gc.ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The ball is stopped and dropped 4.5 units beyond the end line, at half the pitch
            // length and 3 up. Then 0.1 s lets the goal register.
            gc.ball.transform.position = new Vector3(side * (My(gc).fieldLength / 2 + 4.5f), 3, 0);
            Engine.Run(0.1f);
        }

        [Fact]
        public void KickoffShowsTheHalfLinesUpTheTeamsAndTheAiChasesWhileTheClockRuns()
        {
            Boot();
            // Field 5 has three players a side. Mine line up on +x and the opponents on -x.
            GameController gc = StartMatch(5, 60);
            Assert.Contains("textGameRoundStartingAlert: 1st HALF", Host.Shell.Screen());
            Assert.Equal(3, My(gc).players.Length);
            Assert.All(My(gc).players, p => Assert.True(p.getTransform().position.x > 0));
            Assert.All(Opp(gc).players, p => Assert.True(p.getTransform().position.x < 0));
            // The opponent nearest the ball at kickoff must close in by more than 2 units during
            // the first three seconds.
            IPlayer nearest = Opp(gc).players.OrderBy(p => Vector3.Distance(p.getTransform().position, gc.ball.transform.position)).First();
            float before = Vector3.Distance(nearest.getTransform().position, gc.ball.transform.position);
            IPlayer selected = My(gc).getSelectedPlayer();
            Vector3 mine = selected.getTransform().position;

            Engine.Run(3);
            Assert.Equal(EGameStatus.RUNNING, gc.game.status);
            // my kickoff taker holds the ball: we attack and they defend
            Assert.True(My(gc).teamHasTheBall);
            Assert.Equal((true, false, false, true), (My(gc).isToAttack, My(gc).isToDefence, Opp(gc).isToAttack, Opp(gc).isToDefence));
            // Three seconds in, the timer shows 0:01 or 0:02 and the half alert is gone.
            Assert.Matches(@"textTimer: 0:0[12]\n", Host.Shell.Screen());
            Assert.DoesNotContain("1st HALF", Host.Shell.Screen());
            Assert.True(Vector3.Distance(nearest.getTransform().position, gc.ball.transform.position) < before - 2);
            // joystick (field size 1.8), nothing touched: the selected car stays where it is
            Assert.True(Vector3.Distance(mine, selected.getTransform().position) < 0.5f);

            // Setting the joystick direction straight down puts the selected car's target 10 units
            // toward -z and opens the gas fully.
            Object.FindObjectOfType<InputControllerJoystick>().direction = new Vector3(0, -10, 0);
            Engine.Run(0.1f);
            Assert.Equal(-10, selected.getTargetPosition().z - selected.getTransform().position.z, 0);
            Assert.Equal(1, selected.getTransform().GetComponent<RCCCarControllerV2>().gasInput);
        }

        [Fact]
        public void AFingerHeldOnTheJoystickDrivesMySelectedCarTheWayThePaddlePoints()
        {
            Boot();
            GameController gc = StartMatch(5, 60);
            while (gc.game.status != EGameStatus.RUNNING) Engine.Frame();
            Transform car = My(gc).getSelectedPlayer().getTransform();
            Vector3 start = car.position;
            var joystick = Object.FindObjectOfType<InputControllerJoystick>();
            // facing the opponent's goal (-x), with the paddle 100 px below the centre: -z in the first half
            Do("touch 220 120");
            Do("wait 1");
            // After a second held there, the direction is that offset, and the car has turned
            // toward -z and moved more than 2 units.
            Assert.Equal(new Vector3(0, -100, 0), joystick.direction);
            Assert.True(car.forward.z < -0.2f && Vector3.Distance(start, car.position) > 2, car.forward + " " + car.position);
            // Releasing the finger brings the direction back to zero within 0.1 s.
            Do("release");
            Do("wait 0.1");
            Assert.Equal(Vector3.zero, joystick.direction);
            // a finger put down anew, away from where it was lifted, has not moved yet
            Do("touch 900 600");
            Assert.Equal(Vector2.zero, joystick.getUserInputs().deltaTouchPosition);
        }

        [Fact]
        public void APassGoesToTheTeammateAheadOfMyCarAndFlagsNoOther()
        {
            Boot();
            // On field 7, once play runs, my selected car holds the ball from the kickoff.
            GameController gc = StartMatch(7, 60);
            while (gc.game.status != EGameStatus.RUNNING) Engine.Frame();
            Team my = My(gc);
            Transform me = my.getSelectedPlayer().getTransform();
            Assert.True(my.getSelectedPlayer().getBallMagnet().isBallMine());
            // one teammate straight ahead, the others off to the side, the opponents far off
            IPlayer[] mates = my.players.Where(p => !p.isSelectedPlayer() && p.getPlayerRole() != EPlayerRole.GOAL_KEEPER).ToArray();
            // The last non-keeper teammate goes 10 units straight ahead, and the others go to the
            // right at 10, 13, 16… units by index. The opponents move 200 units away along z, so
            // exactly one mate lies ahead.
            IPlayer ahead = mates.Last();
            for (int i = 0; i < mates.Length; i++)
                mates[i].getTransform().position = me.position + (mates[i] == ahead ? me.forward * 10 : me.right * (10 + 3 * i));
            foreach (IPlayer p in Opp(gc).players) p.getTransform().position += Vector3.forward * 200;

            // A press followed by a release of the pass button passes the ball. The mate ahead
            // then holds it in his ball magnet, and no teammate stays flagged as the target of an
            // assisted ball.
            Do("InputControllerJoystick passPressed");
            Do("InputControllerJoystick passReleased");
            Assert.True(ahead.getBallMagnet().isBallMine());
            Assert.All(mates, p => Assert.False(p.getBallAssistedToMe()));
        }

        [Fact]
        public void AGoalCountsForTheTeamThatScoredThenTheReplayRunsAndPlayRestarts()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            // 2.5 s takes play past the kickoff alert before the ball is dropped.
            Engine.Run(2.5f);
            // The -1 end is the opponents' goal, so my score becomes 1 and the screen shows it at
            // once.
            BallIntoGoal(gc, -1);
            Assert.Equal((1, 0), (My(gc).score, Opp(gc).score));
            Assert.Contains("textMyTeamScore: 1", Host.Shell.Screen());
            // The goal panel is up a second later, and two seconds after that the replay runs with
            // its own panel.
            Engine.Run(1);
            Assert.Contains("panelGoal", Host.Shell.Screen());
            Engine.Run(2);
            Assert.Equal(EGameStatus.REPLAYING, gc.game.status);
            Assert.Contains("panelReplay", Host.Shell.Screen());
            // Waits up to 30 half-second steps, 15 s in all, for the replay to end. Play then
            // resumes with the ball near the centre spot at (0, 2.5, 0).
            for (int i = 0; i < 30 && gc.game.status == EGameStatus.REPLAYING; i++) Engine.Run(0.5f);
            Assert.Equal(EGameStatus.RUNNING, gc.game.status);
            Assert.True(Vector3.Distance(gc.ball.transform.position, new Vector3(0, 2.5f, 0)) < 1);
            Assert.DoesNotContain("panelReplay", Host.Shell.Screen());

            // A goal at my end (+1) counts for the opponents. A second drop straight after, while
            // the first goal is still being handled, leaves the score unchanged.
            BallIntoGoal(gc, 1);
            Assert.Equal((1, 1), (My(gc).score, Opp(gc).score));
            BallIntoGoal(gc, 1);
            Assert.Equal(1, Opp(gc).score);
        }

        [Fact]
        public void WithReplayOffPlayRestartsFromKickoffAfterTheGoalAlert()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            Do("GameUIController switchReplaySettings");
            Engine.Run(2.5f);
            BallIntoGoal(gc, 1);
            // Allows up to 125 frames from the goal to the restart. With no replay, the ball goes
            // straight back to the centre.
            for (int i = 0; i < 125 && gc.game.status != EGameStatus.RUNNING; i++) Engine.Frame();
            Assert.Equal(EGameStatus.RUNNING, gc.game.status);
            Assert.True(Vector3.Distance(gc.ball.transform.position, new Vector3(0, 2.5f, 0)) < 1);
            Assert.DoesNotContain("panelReplay", Host.Shell.Screen());
        }

        [Fact]
        public void AfterBothHalvesTheQuickMatchResultIsScoredPaidAndShown()
        {
            Boot();
            // With halves of 3 s, the second half has begun after 8 s, and 30 s more finish the
            // match and load the result scene.
            GameController gc = StartMatch(3, 3);
            int coins = RensaVexGameGlobals.getInstance().getTotalCoins();
            int reported = JalderenSocialUtil.getInstance().reportedScores.Count;
            Engine.Run(8);
            Assert.Equal(2, gc.game.round);
            Assert.Contains("2nd HALF", Host.Shell.Screen());
            Engine.Run(30);
            Assert.Equal(new[] { "quickMatchFinishedScene" }, Engine.loadedScenes);
            RensaVexQuickMatchManager result = RensaVexQuickMatchManager.getInstance();
            // The earned cash is added to the coins, the total score is reported once to the
            // quick-match leaderboard, and the result screen shows the cash and field 3's name.
            Assert.Equal(coins + result.lastMatchEarnedCash, RensaVexGameGlobals.getInstance().getTotalCoins());
            Assert.Equal((result.lastMatchTotalScore, "LEADERBOARD_ID_04_QUICK"), JalderenSocialUtil.getInstance().reportedScores.Last());
            Assert.Equal(reported + 1, JalderenSocialUtil.getInstance().reportedScores.Count);
            Assert.Contains("textEarnedCash: " + result.lastMatchEarnedCash, Host.Shell.Screen());
            Assert.Contains("textFieldName: 1x1 CUP", Host.Shell.Screen());
            Do("QuickMatchFinishedSceneScript goToStartScene");
            Assert.Equal(new[] { "startScene" }, Engine.loadedScenes);
        }

        [Fact]
        public void AMultiplayerMatchRunsNoRoundClockAndItsResultScreenStartsAnother()
        {
            Boot();
            // Walks the menus by host commands: multiplayer from the start scene, team 1, field 5,
            // the briefing, then the game.
            Do("StartSceneScript playMultiplayerGame");
            Assert.Contains("buttons: playButton", Do("TeamSelectItem#1 selectTeam"));
            Do("TeamSelectSceneScript goToFieldSelectScene");
            Do("FieldSelectItem#5 selectField");
            Do("wait 0.5");
            Assert.Contains("textGameType: MULTIPLAYER", Do("FieldSelectSceneScript goToBriefingScene"));
            Do("wait 0.5");
            Do("BriefingSceneScript goToGameScene");
            string screen = Do("wait 3");
            // A multiplayer match shows its type, uses the joystick and has no timer. Its result
            // scene's button loads gameScene again.
            Assert.Contains("textGameTypeAndDay: MULTIPLAYER", screen);
            Assert.Contains("panelInputJoystick", screen);
            Assert.DoesNotContain("textTimer", screen);
            Assert.Contains("-- screen: multiplayerMatchFinishedScene --", Do("GameController goToMatchFinishedScene"));
            Assert.Contains("-- screen: gameScene", Do("MultiplayerMatchFinishedSceneScript goToGameScene"));
        }

        [Fact]
        public void QuickMatchCashRewardsTheWinTheMarginAndTheOpponentsPower()
        {
            Boot();
            // The cash calculation runs with field 6 selected and no match played.
            RensaVexGameGlobals.getInstance().selectedField = RensaVexFieldManager.getInstance().gFieldList[6];
            RensaVexQuickMatchManager m = RensaVexQuickMatchManager.getInstance();
            // With 5 and 0 as its second and third arguments, the factors are 3, 2 and 3, so the
            // total score is 1000 × 3 × 2 × 3 = 18000 with 131 cash. The goal-difference factor is
            // 2 here, not 5.
            m.calcutateScoresAndEarnedCash(1000, 5, 0, 10, 18);
            Assert.Equal((3, 2f, 3f, 18000), (m.lastMatchVictoryMultiplier, m.lastMatchGoalDiff, m.lastMatchOpponentRankMultiplier, m.lastMatchTotalScore));
            Assert.Equal(131, m.lastMatchEarnedCash);
            // With 0 and 2, every factor stays at 1, so the total is 1000 and the cash is 101.
            m.calcutateScoresAndEarnedCash(1000, 0, 2, 10, 3);
            Assert.Equal((1, 1f, 1f, 1000, 101), (m.lastMatchVictoryMultiplier, m.lastMatchGoalDiff, m.lastMatchOpponentRankMultiplier, m.lastMatchTotalScore, m.lastMatchEarnedCash));
            // Both cash amounts land in the coins, on top of the 20000 that a fresh prefs file
            // starts with.
            Assert.Equal(20000 + 131 + 101, RensaVexGameGlobals.getInstance().getTotalCoins());
        }

        [Fact]
        public void PauseFreezesClockAndPlayAndExitLeavesWithTimeRunning()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            Engine.Run(4);
            Do("GameUIController pauseGame");
            Assert.Contains("panelPause", Host.Shell.Screen());
            // While paused, three seconds leave the match clock and the ball's position unchanged.
            // Positions are compared as strings, at their printed rounding.
            float clock = gc.game.totalTimePassed;
            Vector3 ball = gc.ball.transform.position;
            Do("wait 3");
            Assert.Equal(clock, gc.game.totalTimePassed);
            Assert.Equal(ball.ToString(), gc.ball.transform.position.ToString());
            Do("GameUIController resumeGame");
            Do("wait 1");
            Assert.True(gc.game.totalTimePassed > clock + 0.9f);
            Do("GameUIController pauseGame");
            // Exiting from the pause menu sets the time scale back to 1 and loads the start scene.
            Do("GameUIController exitGame");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(new[] { "startScene" }, Engine.loadedScenes);

            // A second match leaves through goToStartScene without pausing first.
            StartMatch(3, 60);
            Do("GameUIController goToStartScene");
            Assert.Equal(new[] { "startScene" }, Engine.loadedScenes);
        }

        [Fact]
        public void InMatchSettingsSwitchAndTheToggledOnesAreKeptForTheNextRun()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            Assert.DoesNotContain("imageSoundDisabled", Host.Shell.Screen());
            // Each of the six settings is switched once. The four that start on now show their
            // disabled image. Rear view and auto change car start off, so they show no image and
            // are on after the restart.
            foreach (string s in new[] { "switchReplaySettings", "switchAnimatedCrowdSettings", "switchRearViewSettings", "switchAutoChangeCar", "switchSound", "switchMusic" })
                Do("GameUIController " + s);
            string screen = Host.Shell.Screen();
            foreach (string image in new[] { "imageReplayDisabled", "imageAnimatedCrowdDisabled", "imageSoundDisabled", "imageMusicDisabled" })
                Assert.Contains(image, screen);
            Assert.DoesNotContain("imageRearViewDisabled", screen);
            Assert.DoesNotContain("imageAutoChangeCarDisabled", screen);

            // The match opens with the accelerator-and-gas-slider input. One change with no
            // argument moves to the joystick, and an argument of 4 picks controller index 4, the
            // steering buttons.
            Assert.Contains("panelInputAcceleratorWithGasSlider", screen);
            Do("GameUIController changeInputController");
            Assert.Contains("panelInputJoystick", Host.Shell.Screen());
            Do("GameUIController changeInputController 4");
            Assert.Equal(4, Object.FindObjectOfType<InputManager>().controllerIndex);
            Assert.Contains("panelInputSteeringButtons", Host.Shell.Screen());

            // A slider value of 30 gives a back camera distance of 22.
            Object.FindObjectOfType<UnityEngine.UI.Slider>().value = 30;
            Do("GameUIController changeBackCameraDistanceWithSlider");
            Assert.Equal(22, Object.FindObjectOfType<CameraControllerSmoothFollow>().distance);

            // Restart boots again on the same prefs file, so the switched settings are read back
            // from it.
            Restart();
            RensaVexGameGlobals g = RensaVexGameGlobals.getInstance();
            Assert.Equal((false, false, true, true), (g.isReplayEnabled, g.isAnimatedCrowdEnabled, g.isRearViewEnabled, g.isAutoChangeCarEnabled));
        }

        [Fact]
        public void ReplayCameraCanBeMovedAndTheReplaySkipped()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            Engine.Run(2.5f);
            BallIntoGoal(gc, 1);
            // Three seconds after the goal, the replay is running.
            Engine.Run(3);
            Assert.Equal(EGameStatus.REPLAYING, gc.game.status);
            // Camera position 1 moves the main camera to the back-goal replay position. Skipping
            // ends the replay at once and brings the pause button back.
            Do("GameUIController setReplayCameraPositionAndRestart 1");
            Assert.Equal(GameObject.Find("myKaleReplayCameraPosBackGoal").transform.position.ToString(), GameObject.Find("Main Camera").transform.position.ToString());
            Do("GameUIController skipReplay");
            Assert.Equal(EGameStatus.RUNNING, gc.game.status);
            Assert.Contains("buttonPause", Host.Shell.Screen());
        }

        [Fact]
        public void ACrashOfMySelectedCarIntoAnOpponentScoresAndShowsIt()
        {
            Boot();
            GameController gc = StartMatch(3, 60);
            Engine.Run(2.5f);
            // The first opponent is put at rest 4.5 units in front of my selected car, which
            // drives at it at 20 units a second. Within 0.1 s the crash gives my team more than 10
            // points, and both crash score texts appear on screen.
            Transform me = My(gc).getSelectedPlayer().getTransform(), them = Opp(gc).players[0].getTransform();
            them.position = me.position + me.forward * 4.5f;
            them.GetComponent<Rigidbody>().velocity = Vector3.zero;
            me.GetComponent<Rigidbody>().velocity = me.forward * 20;
            Engine.Run(0.1f);
            Assert.True(My(gc).crashScore > 10);
            Assert.Contains("textMyCrashScore: " + My(gc).crashScore, Host.Shell.Screen());
            Assert.Matches(@"textCrashScore: \d+", Host.Shell.Screen());
        }
    }
}
