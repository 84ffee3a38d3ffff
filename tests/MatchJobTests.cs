/*
 * Plays the example's GameScene the way a user would. Each test clears shared state with
 * TestScene.Clean, may save settings or scores first, and loads the scene. It then moves time and
 * input with Commands strings such as wait, tap, swipe, stick, power and click. Results are read
 * from EventRouter listeners the test registers, from the state machines through TestScene.State,
 * and from the match controller's UI objects. Load(true) appears in every test where the bot
 * serves first and Load(false) where the human serves. Dispose then fails any test that left
 * errors in the Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using Example;
using SquashBot;
using SquashEvents;
using SquashGenerics;
using SquashHumanPlayer;
using SquashMatch;
using SquashUtils;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// The match as the example's GameScene and its commands play it.
    /// </summary>
    public class MatchJobTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test of an IDisposable class, so errors collected during
        /// any test fail it here. Turning them into strings puts them in the failure message.
        /// </summary>
        public void Dispose()
        {
            Assert.Empty(Engine.Errors.Select(e => e.ToString()));
        }

        static string Text(Component c)
        {
            return c.GetComponent<Text>().text;
        }

        /// <summary>
        /// Gives the current state of the state machine named machine, on the T that TestScene.Find
        /// returns for the loaded scene.
        /// </summary>
        static Enum State<T>(string machine) where T : Component
        {
            return TestScene.State(TestScene.Find<T>(), machine);
        }

        [Fact]
        public void MatchSetUpBuildsTheChosenStadiumPlayersPadNamesAndTheBandOfThePoints()
        {
            TestScene.Clean();
            // These are saved before the load so the scene is built from them: gamepad controls,
            // 90000 points, the two players and stadium index 3.
            ControlSettings.Instance.Save(ControlSettings.ControlType.GAMEPAD);
            GameData.Instance.Save(90000);
            SquashMatchParams.Instance.setHumanPlayer("Jade");
            SquashMatchParams.Instance.setBot("Roxy");
            SquashMatchParams.Instance.setCurrentStadium(3);
            TestScene.Load(false).Execute("wait 0.1");
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            PlayersParams players = PlayersParams.Instance;

            // Stadium index 3 gives the object "4(Clone)", and index 2 gives "3(Clone)" in the
            // pause test. The prefab names count from 1 where the index counts from 0.
            GameObject stadium = Engine.Objects.Single(o => o.name == "4(Clone)");
            Assert.False(stadium.transform.Find("SquashCourt_Final1/Squash_Court_Back_Wall").gameObject.activeSelf);
            Assert.True(stadium.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("Jade(Clone)", players.HumanKinematicRigidBody.name);
            Assert.Equal("Roxy(Clone)", players.BotKinematicRigidBody.name);
            Assert.Equal(7f, TestScene.Find<HumanPlayerController>().PlayerStats.HitPower);
            // The human serves first from the right box; the bot waits in the left back quarter.
            Assert.Equal(GameConstants.RightServePoint[players.ServeStyle], players.HumanKinematicRigidBody.position);
            Vector3 bot = players.BotKinematicRigidBody.position;
            // LeftCourtRect is a rect in the floor plane, so the bot's position is tested by its x
            // and z, not its y.
            Assert.True(GameConstants.LeftCourtRect.Contains(new Vector2(bot.x, bot.z)));
            Assert.False(TestScene.Find<HumanPlayerController>().Ball.activeSelf);
            Assert.Equal(HumanActions.IDLE_BEFORE_SERVE, State<HumanPlayerController>("HumanFSM"));

            // With GAMEPAD saved, the gamepad is enabled and the swipe pad is not.
            Assert.True(match.gamePad.enabled && !match.swipePad.enabled && match.HUD.enabled);
            // The name labels and sprite names both follow the chosen players, and both scores
            // start at "0".
            Assert.Equal(new[] { "Jade", "Roxy", "Jade", "Roxy", "0", "0" }, new[] { Text(match.HumanNameLabel), Text(match.BotNameLabel),
                match.HumanPlayerImage.sprite.name, match.BotImage.sprite.name, Text(match.HumanScoreIndicator), Text(match.BotScoreIndicator) });
            // The right serve indicator names the server, Jade, and shows its image; the left
            // indicator's image stays hidden.
            Assert.Equal("Jade", Text(match.ServeIndicator_Right.transform.Find("Text")));
            Assert.True(match.ServeIndicator_Right.transform.Find("Image").gameObject.activeSelf);
            Assert.False(match.ServeIndicator_Left.transform.Find("Image").gameObject.activeSelf);
            // 90000 points: the third band, 15 s to the top.
            Assert.Equal(100f / 15f, (float)typeof(SquashMatchController).GetField("rateOfAggressionIncrease",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(match));
        }

        [Fact]
        public void ServeByTapWithPowerAndAimIsJudgedByItsLandingBoxAndTheBotServesOnTheTap()
        {
            // Swipe pad: power charged before the tap; a swipe towards the server's own side still serves across.
            TestScene.Clean();
            Commands c = TestScene.Load(false);
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            HumanPlayerController human = TestScene.Find<HumanPlayerController>();
            List<string> landed = new List<string>();
            Vector3 served = Vector3.zero;
            // Keeps the velocity of the latest human hit; its magnitude is checked against the
            // serve power below.
            EventRouter.Instance.AddListener<Human_Returned_Ball>(e => served = e.hitVelocity);
            EventRouter.Instance.AddListener<BallHitLeftBox>(e => landed.Add("left"));
            EventRouter.Instance.AddListener<BallHitRightBox>(e => landed.Add("right"));
            c.Execute("wait 0.5");
            c.Execute("power press");
            c.Execute("wait 0.3");
            c.Execute("power release");
            // Read before the tap, because the gamepad part below expects the multiplier back at 1
            // once a shot has used the charge.
            float multiplier = human.PowerMultiplier;
            c.Execute("tap 100 100");
            Assert.Equal(HumanActions.SERVE, State<HumanPlayerController>("HumanFSM"));
            // While the human serves, neither the right serve indicator nor the power button's
            // panel is shown.
            Assert.False(match.ServeIndicator_Right.activeSelf || human.SwipePadPowerButton.transform.parent.gameObject.activeSelf);
            c.Execute("swipe 100");
            c.Execute("wait 1.5");
            Assert.True(multiplier > 1f);
            // Serve speed is the multiplier times MinServeHitPower[0] plus MinServeHitPowerAdjust
            // scaled by (HitPower − 1)/10. For a HitPower of 7, that adds 0.6 of the adjustment
            // before the multiplier applies. The check is to three places.
            Assert.Equal(multiplier * (GameConstants.MinServeHitPower[0] + GameConstants.MinServeHitPowerAdjust * (human.PlayerStats.HitPower - 1f) / 10f),
                served.magnitude, 3);
            // 1.5 s after the swipe the turn is the bot's and the power panel is back, but the
            // serve is not valid until it lands.
            Assert.Equal(SquashMatchStates.TURN_OF_BOT_IN_RALLY, State<SquashMatchController>("MatchFSM"));
            Assert.True(human.SwipePadPowerButton.transform.parent.gameObject.activeSelf);
            Assert.False(SquashMatchParams.Instance.ValidServeByHuman);
            c.Execute("wait 1.5");
            // The ball lands in the left box, across from the right box the human served from, and
            // only then is ValidServeByHuman set.
            Assert.Equal("left", landed[0]);
            Assert.True(SquashMatchParams.Instance.ValidServeByHuman);
            Assert.Empty(Engine.Errors);

            // Gamepad: the stick aims the serve short of the service line, a fault that gives the bot the point.
            TestScene.Clean();
            ControlSettings.Instance.Save(ControlSettings.ControlType.GAMEPAD);
            c = TestScene.Load(false);
            human = TestScene.Find<HumanPlayerController>();
            c.Execute("wait 0.5");
            c.Execute("power press");
            c.Execute("wait 0.1");
            c.Execute("power release");
            c.Execute("tap 100 100");
            c.Execute("stick -0.3 1");
            c.Execute("wait 3");
            // The charge went into the serve; the meter and the multiplier are back at rest for the next shot.
            Assert.Equal(new[] { 0.5f, 1f }, new[] { human.GamePadPowerMeter.fillAmount, human.PowerMultiplier });
            // The fault is called on screen and scores for the bot, whose indicator reads 1.
            Assert.Contains("SERVE FAULT", Clips.TakeFlashed());
            Assert.Equal("1", Text(TestScene.Find<SquashMatchController>().BotScoreIndicator));
            Assert.Empty(Engine.Errors);

            // The bot serves on the human's tap, into the human's (right) box.
            TestScene.Clean();
            c = TestScene.Load(true);
            landed = new List<string>();
            EventRouter.Instance.AddListener<BallHitRightBox>(e => landed.Add("right"));
            EventRouter.Instance.AddListener<BallHitLeftBox>(e => landed.Add("left"));
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            Assert.Equal(BotActions.SERVE, State<BotController>("BotFSM"));
            c.Execute("wait 3");
            Assert.Equal("right", landed[0]);
            // Once the serve has landed, the rally turn is the human's.
            Assert.Equal(SquashMatchStates.TURN_OF_HUMAN_IN_RALLY, State<SquashMatchController>("MatchFSM"));
        }

        [Fact]
        public void ATapOnTheCourtRunsTheHumanThereAndATapWhileThePowerButtonIsHeldIsNoNewTarget()
        {
            TestScene.Clean();
            Commands c = TestScene.Load(false);
            HumanPlayerController human = TestScene.Find<HumanPlayerController>();
            c.Execute("wait 0.5");
            // The human serves: the tap starts the serve and the swipe hits it.
            c.Execute("tap 100 100");
            c.Execute("swipe 100");
            // Steps about one 60 Hz frame at a time, at most 120 frames (about 2 s), until the
            // human is ready after its serve. If it never gets there, the state check after the
            // next tap fails.
            for (int i = 0; i < 120 && !State<HumanPlayerController>("HumanFSM").Equals(HumanActions.DEFEND_READY_AFTER_SERVE); i++)
                c.Execute("wait 0.0167");
            // After its serve the human waits in its ready pose; a tap on the court sends it running there.
            c.Execute("tap 1000 300");
            Assert.Equal(HumanActions.RUN_TO_POINT_AFTER_SERVE, State<HumanPlayerController>("HumanFSM"));
            // Keeps the first target to compare with where the human ends up.
            Vector2 target = human.runToPoint;
            // Mid-run, a touch on the power button also lands on the court, but only charges the power.
            c.Execute("power press");
            c.Execute("tap 1300 100");
            c.Execute("power release");
            c.Execute("wait 1");
            // After a second, the run has ended in the ready pose after the serve.
            Assert.Equal(HumanActions.READYIDLE_AFTER_SERVE, State<HumanPlayerController>("HumanFSM"));
            Vector3 at = human.KinematicRigidBody.position;
            // The human stands within 1 cm of the first target in the floor plane, so the tap at
            // 1300 100, made while the power button was held, did not replace it.
            Assert.True((new Vector2(at.x, at.z) - target).magnitude < 0.01f);
        }

        [Fact]
        public void RallyTheHumanChasesByItselfAndHitsAsSwipedTheBotChasesReturnsAndDefendsEnergyIsSpentAndRegained()
        {
            TestScene.Clean(3);
            Commands c = TestScene.Load(true);
            HumanPlayerController human = TestScene.Find<HumanPlayerController>();
            BotController bot = TestScene.Find<BotController>();
            PlayersParams players = PlayersParams.Instance;
            List<Vector3> hits = new List<Vector3>();
            float missedBy = -1f, energyAtHit = 0f;
            Enum botAtReturn = null, botAfterReturn = null;
            // A coroutine for the bot's MonoBehaviour to run. It yields a frame at a time until
            // 0.1 s of game time has passed and then records the bot's state. This reads the state
            // after the bot has reacted to the human's return, not within the same event.
            IEnumerator BotStateShortlyAfter()
            {
                for (float until = Time.time + 0.1f; Time.time < until; ) yield return null;
                botAfterReturn = State<BotController>("BotFSM");
            }
            // At the moment of the human's hit, records its velocity, how far the human stands
            // from its interception point, its energy and the bot's state, then starts the delayed
            // read above.
            EventRouter.Instance.AddListener<Human_Returned_Ball>(e =>
            {
                hits.Add(e.hitVelocity);
                Vector3 at = players.HumanKinematicRigidBody.position;
                // Distance in the floor plane (x and z) between the human's position and the
                // interception point held for it.
                missedBy = (new Vector2(at.x, at.z) - players.HumanInterceptionPoint).magnitude;
                energyAtHit = human.InstantEnergy;
                botAtReturn = State<BotController>("BotFSM");
                bot.StartCoroutine(BotStateShortlyAfter());
            });
            // The bot's serve and returns go into the same list, so hits[0] is the serve, hits[1]
            // the human's return and hits[2] the bot's reply.
            EventRouter.Instance.AddListener<Bot_Returned_Ball>(e => hits.Add(e.hitVelocity));
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            c.Execute("wait 1.7");
            // The bot has served; the human runs to the ball with no input.
            Assert.Single(hits);
            Assert.Contains(State<HumanPlayerController>("HumanFSM"), new Enum[] { HumanActions.CHASE_THE_BALL_DIRECT, HumanActions.CHASE_THE_BALL_INDIRECT });
            // Both lows start at 100, so the checks below pass only if energy fell under 100 at
            // some step.
            float humanLowest = 100f, botLowest = 100f;
            // Runs at most 20 rounds, each waiting at least 0.2 s, and ends early once three hits
            // are in.
            for (int i = 0; i < 20 && hits.Count < 3; i++)
            {
                // Swipes only while the serve is the only hit, so the human is sent a single swipe
                // and later rounds just wait.
                c.Execute(hits.Count == 1 ? "swipe 60" : "wait 0.05");
                c.Execute("wait 0.2");
                humanLowest = Math.Min(humanLowest, human.InstantEnergy);
                botLowest = Math.Min(botLowest, bot.InstantEnergy);
            }
            // The human hit at the interception point it ran to, towards the side it swiped to, with energy regained
            // while it waited there.
            Assert.Equal(3, hits.Count);
            // The human's return has positive x and z. Positive z points towards the front wall,
            // which the ball tests put at z = 0 with the court at negative z; positive x points
            // towards the larger x.
            Assert.True(missedBy < 0.01f && hits[1].x > 0f && hits[1].z > 0f);
            Assert.True(humanLowest < 100f && energyAtHit > humanLowest);
            // The human's return sent the bot from defence into a chase; it returned to the front wall, and now defends
            // while the human chases again.
            Assert.Contains(botAtReturn, new Enum[] { BotActions.DEFEND, BotActions.DEFEND_READY });
            Assert.Contains(botAfterReturn, new Enum[] { BotActions.CHASE_THE_BALL_DIRECT, BotActions.CHASE_THE_BALL_INDIRECT });
            // The bot's reply also heads towards the front wall.
            Assert.True(hits[2].z > 0f);
            Assert.Contains(State<BotController>("BotFSM"), new Enum[] { BotActions.DEFEND_READY, BotActions.DEFEND });
            Assert.Equal(SquashMatchStates.TURN_OF_HUMAN_IN_RALLY, State<SquashMatchController>("MatchFSM"));
            // Waits another 0.3 s with the human chasing; by then the bot's energy must have risen
            // above its low.
            c.Execute("wait 0.3");
            Assert.True(botLowest < 100f && bot.InstantEnergy > botLowest);
        }

        [Fact]
        public void RefereeASecondBounceScoresCallsTheScoreThenAfterTheFadeSwapsTheBoxesAndTheWinnerServes()
        {
            TestScene.Clean();
            Commands c = TestScene.Load(true);
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            List<string> called = new List<string>();
            // Collects the names of clips played on the match's own audio source, where the score
            // is called.
            AudioSource.Played += (source, clip) => { if (source == match.AudioSourceRef) called.Add(clip.name); };
            float endedAt = 0f, fadedAt = 0f;
            EventRouter.Instance.AddListener<Human_Lost_Rally>(e => endedAt = Time.time);
            EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(e => fadedAt = Time.time);
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            c.Execute("wait 4.3");      // the bot serves; the human runs to the ball but never swipes, so never hits
            Assert.True(endedAt > 0f);
            // Only the second-bounce call is flashed for this rally.
            Assert.Equal(new[] { "SECOND BOUNCE" }, Clips.TakeFlashed());
            Assert.Equal(new[] { "0", "1" }, new[] { Text(match.HumanScoreIndicator), Text(match.BotScoreIndicator) });
            Assert.Equal(SquashMatchStates.RALLY_ENDED, State<SquashMatchController>("MatchFSM"));
            // The score is called as two clips: the bot's 1 first, then the human's 0.
            Assert.Equal(new[] { "Score1", "Score0" }, called);
            // Right after the rally the human is still in the right box; the swap waits for the
            // fade.
            Assert.True(match.HumanIsInTheRightServiceBox);

            // Waits until 3.2 s after the rally ended, however long the checks above took. The
            // invariant culture keeps a dot as the decimal mark, as in the other wait commands.
            c.Execute("wait " + (endedAt + 3.2f - Time.time).ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The fade-out completes 2.5 to 2.6 s plus the fade length after the rally ended. The
            // 3.2 s wait therefore covers it only while the fade lasts under 0.6 s.
            Assert.InRange(fadedAt - endedAt, 2.5f + Clips.FadeOutLength, 2.6f + Clips.FadeOutLength);
            Assert.False(match.HumanIsInTheRightServiceBox);
            Assert.Equal(SquashMatchStates.RALLY_ABOUT_TO_START, State<SquashMatchController>("MatchFSM"));
            PlayersParams players = PlayersParams.Instance;
            // The bot, having won, stands on the right serve point, and the human is placed in the
            // left quarter.
            Assert.Equal(GameConstants.RightServePoint[players.ServeStyle], players.BotKinematicRigidBody.position);
            Vector3 human = players.HumanKinematicRigidBody.position;
            Assert.True(GameConstants.LeftCourtRect.Contains(new Vector2(human.x, human.z)));
            Assert.Equal(BotActions.IDLE_BEFORE_SERVE, State<BotController>("BotFSM"));
            Assert.Equal(HumanActions.IDLE, State<HumanPlayerController>("HumanFSM"));
            // The serve indicator now names Jessie, the bot in this match, and shows its image.
            Assert.Equal("Jessie", Text(match.ServeIndicator_Right.transform.Find("Text")));
            Assert.True(match.ServeIndicator_Right.transform.Find("Image").gameObject.activeSelf);
            Assert.True(match.HumanPlayerIndicator.activeSelf);
        }

        [Fact]
        public void RefereeABallOnAPlayerFaultsItsStrikerAndTenAllCallsTheMatchPointAndRestartsTheCount()
        {
            // The human serves with the stick straight at the bot, before the ball reaches the front wall.
            TestScene.Clean();
            ControlSettings.Instance.Save(ControlSettings.ControlType.GAMEPAD);
            Commands c = TestScene.Load(false);
            bool hitPlayer = false;
            EventRouter.Instance.AddListener<Ball_Hit_Player>(e => hitPlayer = true);
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            c.Execute("stick -1 0.1");
            c.Execute("wait 1.6");
            c.Execute("stick release");
            c.Execute("wait 1");
            Assert.True(hitPlayer);
            // The ball struck the bot before reaching the front wall, and the point goes to the
            // bot: the human, as striker, loses it.
            Assert.Equal(new[] { "0", "1" }, new[] { Text(TestScene.Find<SquashMatchController>().HumanScoreIndicator),
                Text(TestScene.Find<SquashMatchController>().BotScoreIndicator) });
            // No call is flashed for this, unlike the second bounce and the serve fault.
            Assert.Empty(Clips.TakeFlashed());
            Assert.Empty(Engine.Errors);

            // Only the bot counts as the opponent in the human's contact volume: anything else passing through it is no
            // collision and leaves the volume armed.
            TestScene.Clean();
            c = TestScene.Load(true);
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            PlayersParams players = PlayersParams.Instance;
            int collided = 0;
            EventRouter.Instance.AddListener<Players_Collided>(e => collided++);
            c.Execute("wait 0.5");
            // Adds a body on the players' layer, placed at the human's position with a collider,
            // that is not the bot.
            GameObject stray = new GameObject("Stray");
            stray.layer = Scenes.BodyLayer;
            stray.AddComponent<Rigidbody>().position = players.HumanKinematicRigidBody.position;
            stray.AddComponent<SphereCollider>();
            c.Execute("wait 0.1");
            Assert.Equal(0, collided);
            // Nothing was counted, and the human's volume is still enabled.
            Assert.True(match.HumanPlayerCollisionVolumeForOpponentCOD.enabled);
            // Enables the bot's own volume and moves the bot onto the human, the case that must
            // count.
            match.BotCollisionVolume.enabled = true;
            players.BotKinematicRigidBody.position = players.HumanKinematicRigidBody.position;
            c.Execute("wait 0.1");
            Assert.Equal(1, collided);
            // Exactly one collision is counted, after which the human's volume is switched off.
            Assert.False(match.HumanPlayerCollisionVolumeForOpponentCOD.enabled);

            // At 10-9 the bot takes the rally: 10-10 is called, then the match point shows and both counts restart at 0.
            TestScene.Clean();
            // The score is built before the load: ten rallies won and nine lost give 10-9.
            for (int i = 0; i < 10; i++) MatchScoreController.Instance.HumanWon();
            for (int i = 0; i < 9; i++) MatchScoreController.Instance.HumanLost();
            c = TestScene.Load(true);
            match = TestScene.Find<SquashMatchController>();
            match.HumanScoreIndicator.GetComponent<Text>().text = "10";     // as the screen shows it at 10-9
            List<string> called = new List<string>();
            AudioSource.Played += (source, clip) => { if (source == match.AudioSourceRef) called.Add(clip.name); };
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            c.Execute("wait 8");
            // Both calls are Score10, since the bot took the rally to make it 10-10.
            Assert.Equal(new[] { "Score10", "Score10" }, called);
            Assert.Equal(new[] { "SECOND BOUNCE", "MATCH POINT" }, Clips.TakeFlashed());
            // After the match point, both indicators are back at "0" and the match-point flag is
            // cleared.
            Assert.Equal(new[] { "0", "0" }, new[] { Text(match.HumanScoreIndicator), Text(match.BotScoreIndicator) });
            Assert.False(MatchScoreController.Instance.DisplayMatchPoint);
            // HumanLost returns 1, so the count went back to 0 before this loss.
            Assert.Equal(1, MatchScoreController.Instance.HumanLost());
        }

        [Fact]
        public void AggressionMeterRaisesTheBotsDifficultyFromTheFirstReturnAndEmptiesWhenTheRallyEnds()
        {
            TestScene.Clean();
            Commands c = TestScene.Load(true);  // no points: the first band, from 0 to 100 in 25 s
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            float servedAt = 0f;
            // Keeps the time of the latest bot hit; the serve is the first of these.
            EventRouter.Instance.AddListener<Bot_Returned_Ball>(e => servedAt = Time.time);
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            c.Execute("wait 1.2");
            Assert.Equal(0f, match.BotAggressionMeter.fillAmount);
            c.Execute("wait 1");
            float difficulty = GameDifficultySettings.Instance.GameDifficulty;
            // The first band rises 4 a second (100/25), so one second after the serve the
            // difficulty is about 4, within 0.1.
            Assert.Equal(4f * (Time.time - servedAt), difficulty, 0.1f);
            // The meter shows the difficulty as a fraction: a difficulty of 4 gives 0.04.
            Assert.Equal(difficulty / 100f, match.BotAggressionMeter.fillAmount, 5);
            c.Execute("wait 2");
            Assert.Equal(SquashMatchStates.RALLY_ENDED, State<SquashMatchController>("MatchFSM"));
            // Once the rally has ended, the meter is back at 0.
            Assert.Equal(0f, match.BotAggressionMeter.fillAmount);
        }

        [Fact]
        public void PauseStopsTimeResumeGoesOnRestartReplaysTheSameMatchAndTheExitsOpenTheMenuOrTheSelection()
        {
            TestScene.Clean();
            SquashMatchParams.Instance.setHumanPlayer("Jade");
            SquashMatchParams.Instance.setCurrentStadium(2);
            Commands c = TestScene.Load(true);
            c.Execute("wait 0.5");
            c.Execute("click HUD/Pause");
            // Keeps the time of the pause to compare after a 1 s wait.
            float pausedAt = Time.time;
            c.Execute("wait 1");
            // Time.time does not move while the game is paused.
            Assert.Equal(pausedAt, Time.time);
            Assert.Contains("panel PauseMenu", c.Execute("show"));
            c.Execute("click PauseMenu/Resume");
            c.Execute("wait 0.5");
            // After Resume, 0.5 s of waiting moves time by more than 0.4 s.
            Assert.True(Time.time > pausedAt + 0.4f);
            Assert.DoesNotContain("panel PauseMenu", c.Execute("show"));

            SquashMatchController first = TestScene.Find<SquashMatchController>();
            // Wins one point before Restart, so the score check below shows that the restart set
            // it back to 0.
            MatchScoreController.Instance.HumanWon();
            c.Execute("click HUD/Pause");
            c.Execute("click PauseMenu/Restart");
            c.Execute("wait 0.1");
            SquashMatchController second = TestScene.Find<SquashMatchController>();
            // Restart builds a new match controller, sets timeScale back to 1 and keeps the chosen
            // player.
            Assert.NotSame(first, second);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, MatchScoreController.Instance.GetHumanScore());
            Assert.Equal("Jade", Text(second.HumanNameLabel));
            // Stadium 2 is "3(Clone)" and it is present once, so the first match's stadium did not
            // stay.
            Assert.Single(Engine.Objects, o => o.name == "3(Clone)");

            c.Execute("click HUD/Pause");
            c.Execute("click PauseMenu/MainMenu");
            c.Execute("wait 1");
            // Going to the main menu loads GameStartup, again with timeScale 1, and shows the
            // start button.
            Assert.Equal(Scenes.GameStartup, Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("MainMenu/StartGame", Commands.VisibleButtons().Select(Commands.ButtonName));

            // Loads a fresh match to try the game-over exit.
            TestScene.Load(false).Execute("wait 0.1");
            TestScene.Find<SquashMatchController>().Next();     // the game-over panel's button
            c.Execute("wait 1");
            Assert.Equal(Scenes.GameStartup, Application.loadedLevelName);
            // From the game-over panel, the next screen is the player selection, not the main
            // menu.
            Assert.Contains("PlayerSelection/Next", Commands.VisibleButtons().Select(Commands.ButtonName));
        }

        [Fact]
        public void GameOverAwardsStarsCountsThePointsUpSavesThemAndTheRewardedAdPaysMore()
        {
            TestScene.Clean(2);
            GameData.Instance.Save(1000);
            // The test ad is set to report that it finished, the result that pays the reward.
            Advertisement.SetTestAd(true, ShowResult.Finished);
            MatchScoreController score = MatchScoreController.Instance;
            // Ten rallies are won before the load, so one more wins the match 11-0.
            for (int i = 0; i < 10; i++) score.HumanWon();
            Commands c = TestScene.Load(true);
            SquashMatchController match = TestScene.Find<SquashMatchController>();
            bool won = false;
            EventRouter.Instance.AddListener<Human_Won_Rally>(e => won = true);
            // The bot's swing lands in the same step as the second bounce that gave the human the rally: it is awarded once.
            EventRouter.Instance.AddListener<Human_Won_Rally>(e => GameUtils.Raise_Player_Returned_Ball_Event(new Vector3(0f, 3f, 10f),
                PlayersParams.Instance.BotKinematicRigidBody.position + Vector3.up, GameEvents.BOT_RETURNED_BALL, TestScene.Find<BotController>()));
            c.Execute("wait 0.5");
            c.Execute("tap 100 100");
            // Runs at most 20 rounds of 0.25 s, with a swipe in each, until the human wins a
            // rally.
            for (int i = 0; i < 20 && !won; i++)
            {
                c.Execute("wait 0.25");
                c.Execute("swipe 60");      // the human returns the serve; the bot misses
            }
            // That rally also ended the game.
            Assert.True(won && score.GameOver);
            c.Execute("wait 3.2");
            Assert.Equal(SquashMatchStates.GAME_OVER, State<SquashMatchController>("MatchFSM"));
            Assert.Equal(new[] { "11", "0" }, new[] { Text(match.HumanScoreIndicator), Text(match.BotScoreIndicator) });
            // Points, extra points and bonus, as the score controller gives them for this game.
            int points = score.GetPointsToBeAwarded(), extra = score.GetExtraPointsToBeAwarded(), bonus = score.GetBonusToBeAwarded();
            Assert.Equal(3, score.GetStarsToBeAwarded());
            Assert.True(match.WinLosePanel.enabled && !match.HUD.enabled && !match.swipePad.enabled && match.RewardUI.activeSelf);
            Assert.Equal(points.ToString(), match.FinalScore.text);
            // The save already holds all three when the panel appears, before the count-up below.
            Assert.Equal(1000 + points + extra + bonus, GameData.Instance.HumanPlayerScore);
            c.Execute("wait 2");
            // After 2 s, all three star placeholders show their star.
            Assert.Equal(3, match.StarAwardPlaceholderAnimators.Count(a => a.transform.Find("Star").gameObject.activeSelf));
            // The count-up ends at points + extra as the final score, with the bonus shown
            // separately.
            Assert.Equal(new[] { (points + extra).ToString(), bonus.ToString() }, new[] { match.FinalScore.text, match.Bonus.text });

            c.Execute("click RewardUI/ShowRewardedAd");
            c.Execute("wait 1");
            Assert.False(match.RewardUI.activeSelf);
            // The finished ad doubles the shown points to 2 × points.
            Assert.Equal((2 * points).ToString(), match.FinalScore.text);
            TestScene.Fresh(typeof(GameData));      // as read by the next run
            // The ad adds 2 × points + extra + bonus to the save. For example, with 100 points, 20
            // extra and a bonus of 50, the save goes from 1170 to 1440.
            Assert.Equal(1000 + 3 * points + 2 * (extra + bonus), GameData.Instance.HumanPlayerScore);
        }

        [Fact]
        public void HudShowsTheFrameRateTheStickRunsTheHumanThePowerButtonChargesAndTheCameraFollowsTheRearmost()
        {
            TestScene.Clean();
            ControlSettings.Instance.Save(ControlSettings.ControlType.GAMEPAD);
            Commands c = TestScene.Load(true);
            HumanPlayerController human = TestScene.Find<HumanPlayerController>();
            Text fps = TestScene.Find<HUDFPS>().GetComponent<Text>();
            c.Execute("wait 0.6");
            // At the default frame time of 1/60 s, the counter reads 60.00 FPS in green.
            Assert.Equal("60.00 FPS", fps.text);
            Assert.Equal(Color.green, fps.color);
            try
            {
                // The finally puts 1/60 s back even if a check fails, since the rest of the test
                // reads Engine.FrameTime.
                Engine.FrameTime = 1f / 20f;
                c.Execute("wait 1.1");
                Assert.Equal("20.00 FPS", fps.text);
                // At 1/20 s a frame, the counter shows 20.00 FPS in yellow.
                Assert.Equal(Color.yellow, fps.color);
            }
            finally
            {
                Engine.FrameTime = 1f / 60f;
            }

            // Held, the power button fills its meter at 0.7 a second from the half and wraps back to the half at the top.
            c.Execute("power press");
            c.Execute("wait 0.5");
            Assert.True(human.GamePadPowerButton.Pressed && human.PowerMultiplier > 1f);
            // After 0.5 s held, the meter is at 0.5 + 0.7 × 0.5 = 0.85, within 0.02.
            Assert.Equal(0.5f + 0.7f * 0.5f, human.GamePadPowerMeter.fillAmount, 0.02f);
            c.Execute("wait 0.4");
            // Another 0.4 s adds 0.28, reaching 1.13, which is past the top. Wrapped back to the
            // half, that is about 0.5 + 0.13 = 0.63, inside 0.5 to 0.7.
            Assert.InRange(human.GamePadPowerMeter.fillAmount, 0.5f, 0.7f);
            c.Execute("power release");
            Assert.False(human.GamePadPowerButton.Pressed);

            // While the bot serves, the stick runs the human back.
            c.Execute("tap 100 100");
            // Keeps z before the stick moves, to measure the run back.
            float z = human.KinematicRigidBody.position.z;
            c.Execute("stick 0 -1");
            c.Execute("wait 0.3");
            Assert.Equal(new Vector2(0f, -1f), human.joystick.virtualAxes);
            // Back means towards negative z, away from the front wall; the human must cover more
            // than half a metre in 0.3 s.
            Assert.True(human.KinematicRigidBody.position.z < z - 0.5f);
            c.Execute("stick release");
            // Releasing the stick sets its axes back to zero.
            Assert.Equal(Vector2.zero, human.joystick.virtualAxes);

            // Each frame the camera slides from the start view along the court towards the rearmost of the players and the ball.
            Transform cam = Camera.main.transform;
            Vector3 before = cam.position;
            Engine.Frame();
            PlayersParams players = PlayersParams.Instance;
            // The rearmost is the smallest z, since the court lies at negative z behind the front
            // wall.
            float rearmost = Math.Min(Math.Min(players.HumanKinematicRigidBody.position.z, players.BotKinematicRigidBody.position.z),
                human.Ball.GetComponent<Rigidbody>().position.z);
            Vector3 start = GameConstants.GameStartMainCamPos;
            // x and y stay at the start view. z is lerped from the previous z towards rearmost
            // plus the offset's z by FrameTime × 2, which at 1/60 s is 1/30, so the camera covers
            // a thirtieth of the gap per frame.
            Assert.Equal(new Vector3(start.x, start.y, Mathf.Lerp(before.z, rearmost + GameConstants.CameraFollowOffset.z, Engine.FrameTime * 2f)),
                cam.position);
        }
    }
}
