using System.Collections.Generic;
using UnityEngine;
using Xunit;
using AssemblyCSharp;
using SquashAICommon;
using SquashEvents;
using SquashGenerics;
using SquashUtils;

// The ball flown by BallPhysicsSolver on the example's court, the events it raises, the look-ahead the AI predicts with,
// and the human's anticipated interception point.
public class BallPhysicsAndPredictionTests
{
    // A ball on the example's court (Scenes.Court: floor top at y = 0, walls with inner faces z = 0, z = -9.754, x = 0,
    // x = 6.402). Every event is logged: Wall(normal), Floor, Out, LeftBox, RightBox, Foul.
    static BallPhysicsSolver Court(List<string> log)
    {
        Engine.Reset();
        EventRouter.Instance.Reset();
        GameObject ball = new GameObject("SquashBall");
        ball.AddComponent<Rigidbody>();
        BallPhysicsSolver solver = ball.AddComponent<BallPhysicsSolver>();
        Example.Scenes.Court(ball);
        EventRouter r = EventRouter.Instance;
        r.AddListener<Ball_Hit_Wall>(e => log.Add("Wall" + e.hit.normal));
        r.AddListener<Ball_Hit_Floor>(e => log.Add("Floor"));
        r.AddListener<BallHitOutArea>(e => log.Add("Out"));
        r.AddListener<BallHitLeftBox>(e => log.Add("LeftBox"));
        r.AddListener<BallHitRightBox>(e => log.Add("RightBox"));
        r.AddListener<BallHitFoulRegion>(e => log.Add("Foul"));
        return solver;
    }

    // As PlayerController.hitTheBall: the ball leaves the racquet at pos with velocity v.
    static void Hit(BallPhysicsSolver solver, Vector3 pos, Vector3 v)
    {
        solver.GetComponent<Rigidbody>().position = pos;
        solver.Activate();
        solver.setBallVelocity(v);
    }

    static string Wall(Vector3 normal) { return "Wall" + normal; }

    [Fact]
    public void KnownShotRaisesWallHitsThenFloorThenRegionOfThatContactAndComesToRest()
    {
        List<string> log = new List<string>();
        BallPhysicsSolver solver = Court(log);
        // Front wall at 1.7 m, side wall 2, then the floor in front of the short line.
        Hit(solver, new Vector3(2f, 1f, -6.5f), new Vector3(6f, 4f, 12f));
        Engine.Run(6f);
        Assert.Equal(new[] { Wall(GameConstants.N_FRONTWALL), Wall(GameConstants.N_SIDEWALL2), "Floor", "Foul" }, log.GetRange(0, 4));
        // Every later floor contact is followed by its own region event; the ball ends at rest on the floor.
        for (int i = 0; i < log.Count; i++)
            if (log[i] == "Floor") Assert.Contains(log[i + 1], new[] { "LeftBox", "RightBox", "Foul" });
        Assert.Equal(Vector3.zero, solver.getBallVelocity());
        Vector3 rest = solver.GetComponent<Rigidbody>().position;
        Engine.Run(0.5f);
        Assert.Equal(rest, solver.GetComponent<Rigidbody>().position);
        Assert.Equal(0.05f, rest.y, 3);

        // Above the out line on the front wall: the wall contact, then the out event.
        log.Clear();
        Hit(solver, new Vector3(3f, 1f, -6f), new Vector3(0f, 10f, 12f));
        Engine.Run(0.6f);
        Assert.Equal(new[] { Wall(GameConstants.N_FRONTWALL), "Out" }, log.GetRange(0, 2));
    }

    [Fact]
    public void PredictedWallHitsAndBouncePointAreWhatTheBallDoes()
    {
        List<string> log = new List<string>();
        BallPhysicsSolver solver = Court(log);
        Vector3 floorPoint = Vector3.zero;
        EventRouter.Instance.AddListener<Ball_Hit_Floor>(e => { if (floorPoint == Vector3.zero) floorPoint = e.hit.point; });
        // Front wall, side wall 1 (above the out line), back wall, then the floor.
        Vector3 pos = new Vector3(4.5f, 1.2f, -5f), v = new Vector3(-8f, 9f, 18f);

        // As GameUtils.Raise_Player_Returned_Ball_Event and BouncePointPredictor compute it.
        Vector3 futureV = v, futurePos = pos;
        float tFFrontWall = 0f, tF1 = 0f;
        int anticipatedWallHits = AIUtils.LookAheadVelocity_BeforeFloorBounce(ref futureV, ref futurePos, ref tFFrontWall, ref tF1);
        Vector3 predicted = PhysicUtils.CalculateFloorBouncePoint(futureV, futurePos);

        Hit(solver, pos, v);
        Engine.Run(3f);
        Assert.Equal(3, anticipatedWallHits);
        Assert.Equal(anticipatedWallHits, log.GetRange(0, log.IndexOf("Floor")).FindAll(e => e.StartsWith("Wall")).Count);
        Assert.Equal(predicted.x, floorPoint.x, 0.005);
        Assert.Equal(predicted.z, floorPoint.z, 0.005);
    }

    [Fact]
    public void ServeLandsInEachBoxOrInFrontOfTheShortLine()
    {
        List<string> log = new List<string>();
        BallPhysicsSolver solver = Court(log);
        Random.InitState(5);
        Vector3 fromRight = GameConstants.RightServePoint[0] + Vector3.up;
        Vector3 fromLeft = GameConstants.LeftServePoint[1] + Vector3.up;

        Hit(solver, fromRight, AIUtils.EasyServe(fromRight, GameConstants.LeftCourtRect));
        Engine.Run(2f);
        Assert.Equal(new[] { Wall(GameConstants.N_FRONTWALL), "Floor", "LeftBox" }, log.GetRange(0, 3));

        log.Clear();
        Hit(solver, fromLeft, AIUtils.EasyServe(fromLeft, GameConstants.RightCourtRect));
        Engine.Run(2f);
        Assert.Equal(new[] { Wall(GameConstants.N_FRONTWALL), "Floor", "RightBox" }, log.GetRange(0, 3));

        log.Clear();
        Hit(solver, fromRight, new Vector3(-1f, 3f, 10f));
        Engine.Run(2f);
        Assert.Equal(new[] { Wall(GameConstants.N_FRONTWALL), "Floor", "Foul" }, log.GetRange(0, 3));
    }

    [Fact]
    public void AnticipatedPointFollowsTheHumansInterceptionSequence()
    {
        Engine.Reset();
        EventRouter.Instance.Reset();
        SequentialPredictionController.Instance.Reset();
        EventRouter router = EventRouter.Instance;
        Vector2 backLeft = new Vector2(1f, -8f), frontRight = new Vector2(5f, -3f), frontRight2 = new Vector2(4f, -2f);

        Assert.Equal(Vector2.zero, SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint());
        router.Raise(new InterceptionPoint_ForHuman_Calculated(backLeft));
        Assert.Equal(Vector2.zero, SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint());

        // back left has been followed by front right: after back left again, front right is expected.
        router.Raise(new InterceptionPoint_ForHuman_Calculated(frontRight));
        router.Raise(new InterceptionPoint_ForHuman_Calculated(backLeft));
        Assert.Equal(frontRight, SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint());
        router.Raise(new InterceptionPoint_ForHuman_Calculated(frontRight2));
        router.Raise(new InterceptionPoint_ForHuman_Calculated(backLeft));
        Assert.Equal((frontRight + frontRight2) / 2f, SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint());

        // A new match forgets the sequence.
        SequentialPredictionController.Instance.Reset();
        Assert.Equal(Vector2.zero, SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint());
    }
}
