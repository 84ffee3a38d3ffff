/*
 * Each test drives game code through the test engine. Run builds a one-object scene with a
 * Rigidbody and an ArriveRunner, sets up its Arrive and advances the engine, so that FixedUpdate
 * calls Execute once per step. The Arrive tests then read the recorded arrival time, the longest
 * step and the final position. The other tests load the match scene through TestScene and run one
 * frame. They then call ChaseInitializer's private computeHitParams by reflection and read what
 * each controller takes from PlayersParams.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using AssemblyCSharp;
using SquashAICommon;
using SquashUtils;
using Squash.Tests;

// Arrive steering, the standing hit's pose and hand timing, and each player's view of its opponent through PlayersParams.
public class PlayersTests
{
    // Runs an Arrive from FixedUpdate, as the chases do; keeps the arrival time and the longest step.
    class ArriveRunner : MonoBehaviour
    {
        public Arrive arrive = new Arrive();
        /// <summary>
        /// arrivedAt starts below zero so only the first step where Execute returns true is
        /// recorded.
        /// </summary>
        public float arrivedAt = -1f, longestStep;

        void FixedUpdate()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            Vector3 before = body.position;
            bool arrived = arrive.Execute(body);
            // A step's length is the change in body.position across the Execute call.
            longestStep = Math.Max(longestStep, (body.position - before).magnitude);
            if (arrived && arrivedAt < 0f) arrivedAt = Time.time;
        }
    }

    static ArriveRunner Run(Vector3 from, Vector2 target, float timeToReach, float maxSpeed, float seconds)
    {
        Engine.Reset();
        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody>().position = from;
        ArriveRunner runner = player.AddComponent<ArriveRunner>();
        // The 2D target's x and y become world x and z while the start height is kept, so (4, -3)
        // from y 0.3 ends at (4, 0.3, -3).
        runner.arrive.Setup(from, target, timeToReach, maxSpeed);
        Engine.Run(seconds);
        return runner;
    }

    [Fact]
    public void ArriveReachesTheTargetInTheTimeGivenAndStaysThere()
    {
        Vector3 from = new Vector3(1f, 0.3f, -8f);
        ArriveRunner runner = Run(from, new Vector2(4f, -3f), 1.5f, 8f, 3f);
        // The 0.021 s tolerance is just over one 0.02 s fixed step, the step the cap test also
        // multiplies by.
        Assert.InRange(runner.arrivedAt, 1.5f - 0.021f, 1.5f + 0.021f);
        Assert.Equal(new Vector3(4f, 0.3f, -3f), runner.GetComponent<Rigidbody>().position);
        // Staying there means a zero run velocity, and a further Execute still reports arrival.
        Assert.Equal(Vector3.zero, runner.arrive.currentRunV);
        Assert.True(runner.arrive.Execute(runner.GetComponent<Rigidbody>()));
    }

    [Fact]
    public void ArriveNeverRunsFasterThanItsCapAndArrivesLate()
    {
        // 10 m in 1 s asked, 4 m/s allowed: 2.5 s at the cap.
        ArriveRunner runner = Run(new Vector3(1f, 0f, -9f), new Vector2(1f, 1f), 1f, 4f, 4f);
        // 4 m/s × 0.02 s gives 0.08 m per step, with 1e-4 of slack for float error.
        Assert.True(runner.longestStep <= 4f * 0.02f + 1e-4f);
        Assert.InRange(runner.arrivedAt, 2.5f - 0.021f, 2.5f + 0.021f);
        Assert.Equal(new Vector3(1f, 0f, 1f), runner.GetComponent<Rigidbody>().position);
    }

    [Fact]
    public void AStandingHitTimesTheHandsForThePoseThatFitsWhereverTheRandomCycleStarts()
    {
        TestScene.Clean();
        TestScene.Load(false);
        // One frame lets the loaded scene's objects start before they are looked up.
        Engine.Frame();
        HumanPlayerController human = TestScene.Find<HumanPlayerController>();
        MethodInfo computeHitParams = typeof(ChaseInitializer).GetMethod("computeHitParams", BindingFlags.NonPublic | BindingFlags.Instance);
        // 0.7 s before a backhand contact only the second ready pose (0.6246 s) fits; its hands move 0.083 s before it.
        for (int i = 0; i < 6; i++)
        {
            // Each pass makes a fresh ChaseInitializer without reseeding the random state set by
            // Clean.
            ChaseInitializer chase = new ChaseInitializer { TimeToReach = 0.7f };
            Assert.True((bool)computeHitParams.Invoke(chase, new object[] { human }));
            Assert.True(chase.ExecuteAStandingShot && !chase.HitForehand);
            Assert.Equal(1, chase.ExecuteAStandingShotInPoseN);
            // 0.7 − 0.083 = 0.617 s, compared to five decimal places.
            Assert.Equal(0.7f - 0.083f, chase.TimeToMoveHandsToHit, 5);
        }
    }

    [Fact]
    public void EachPlayerSeesItsOpponentsPositionInterceptionPointAndRunVelocity()
    {
        TestScene.Clean();
        TestScene.Load(false);
        Engine.Frame();
        PlayersParams players = PlayersParams.Instance;
        // The first position is the bot's and the second the human's, as the opponent views below
        // show.
        players.setPlayerPositions(new Vector3(2f, 0f, -6.5f), new Vector3(4.4f, 0f, -8.5f));
        players.setCurrentBotInterceptionPoint(new Vector2(3f, -4.5f));
        players.setCurrentBotInterceptionTime(0.5f);
        players.setCurrentHumanInterceptionPoint(new Vector2(5.4f, -6.5f));
        players.setCurrentHumanInterceptionTime(2f);

        Vector2 pos = Vector2.zero, intercept = Vector2.zero, v = Vector2.zero;
        TestScene.Find<BotController>().GetOpponentInfo(ref pos, ref intercept, ref v);
        Assert.Equal(new Vector2(4.4f, -8.5f), pos);
        Assert.Equal(new Vector2(5.4f, -6.5f), intercept);
        // The velocity is (interception point − position) / interception time: ((5.4 − 4.4) / 2,
        // (−6.5 + 8.5) / 2) = (0.5, 1).
        Assert.Equal(new Vector2(0.5f, 1f), v);
        TestScene.Find<HumanPlayerController>().GetOpponentInfo(ref pos, ref intercept, ref v);
        Assert.Equal(new Vector2(2f, -6.5f), pos);
        Assert.Equal(new Vector2(3f, -4.5f), intercept);
        // ((3 − 2) / 0.5, (−4.5 + 6.5) / 0.5) = (2, 4).
        Assert.Equal(new Vector2(2f, 4f), v);
    }
}
