/*
 * Tests the EventRouter's dispatch order and the bot's master state machine with its fuzzy chase
 * machine. Each test records calls in a list and compares the whole list with the expected order.
 * xUnit builds a fresh instance for every test, so the constructor's resets give each test an
 * empty Engine and a router with no listeners. Events are raised by hand with Raise, and the
 * machines are driven one Update at a time. LoggedState lets a test choose each state's next
 * transition.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using SquashBot;
using SquashEvents;
using SquashGenerics;
using UnityEngine;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// Dispatch while listeners change, nested raises, the master machine's init/enter order, and the
    /// fuzzy chase machine's trigger, transition and fallback rules.
    /// </summary>
    public class EventRouterAndStateMachineTests
    {
        /// <summary>
        /// Runs before every test. The router is one shared instance, so listeners left by one test
        /// would otherwise fire in the next.
        /// </summary>
        public EventRouterAndStateMachineTests()
        {
            Engine.Reset();
            EventRouter.Instance.Reset();
        }

        [Fact]
        public void ListenersRemovedDuringDispatchStillGetThatEventButNotTheNext()
        {
            List<string> got = new List<string>();
            EventRouter.EventDelegate<Ball_Hit_Floor> other = e => got.Add("other");
            EventRouter.EventDelegate<Ball_Hit_Floor> self = null;
            // self is set to null first so that the lambda can name itself. On the first Raise it
            // removes both itself and other while the router is still dispatching that event.
            self = e => { got.Add("self"); EventRouter.Instance.RemoveListener(self); EventRouter.Instance.RemoveListener(other); };
            EventRouter.Instance.AddListener(self);
            EventRouter.Instance.AddListener(other);

            EventRouter.Instance.Raise(new Ball_Hit_Floor(new RaycastHit()));
            EventRouter.Instance.Raise(new Ball_Hit_Floor(new RaycastHit()));
            EventRouter.Instance.RemoveListener(other);   // no longer there: nothing happens

            // other is still called for the first Raise after self removed it, so a removal during
            // dispatch only takes effect from the next Raise on. The second Raise adds nothing,
            // and neither does the final RemoveListener of a listener no longer there.
            Assert.Equal(new[] { "self", "other" }, got);
        }

        [Fact]
        public void AListenerRaisingAnEventHasItDispatchedInsideItsOwnCall()
        {
            // The game's own re-raiser: a wall hit with the front wall's normal becomes Ball_Hit_FrontWall.
            new GameObject("ReturnVolume").AddComponent<SquashPlayerCanTryToReturnDetector>();
            List<string> got = new List<string>();
            EventRouter.Instance.AddListener<Ball_Hit_FrontWall>(e => got.Add("front wall"));
            EventRouter.Instance.AddListener<Ball_Hit_Wall>(e => got.Add("wall"));

            EventRouter.Instance.Raise(new Ball_Hit_Wall(new RaycastHit { normal = GameConstants.N_SIDEWALL1 }));
            EventRouter.Instance.Raise(new Ball_Hit_Wall(new RaycastHit { normal = GameConstants.N_FRONTWALL }));

            // The side-wall hit logs only "wall". For the front-wall hit, "front wall" comes
            // before its "wall": the nested raise is dispatched in full inside the detector's
            // listener before the router goes on to the test's own wall listener.
            Assert.Equal(new[] { "wall", "front wall", "wall" }, got);
        }

        /// <summary>
        /// Each lifecycle call appends "ID call" to the shared log. checkTransitions returns next,
        /// which starts as the state's own ID; the tests read that as staying put and set next to
        /// another ID to ask for a transition.
        /// </summary>
        class LoggedState : FSMState<BotActions>
        {
            readonly List<string> log;
            public BotActions next;

            public LoggedState(BotActions id, List<string> log) { ID = id; next = id; this.log = log; }
            public override Enum getID() { return ID; }
            public override void init() { log.Add(ID + " init"); }
            public override void enter() { log.Add(ID + " enter"); }
            public override void exit() { log.Add(ID + " exit"); }
            public override Enum checkTransitions() { return next; }
            public override void FixedUpdate() { }
            public override void Update() { }
        }

        [Fact]
        public void EveryStateIsInitialisedOnceBeforeTheFirstEnterAndUpdateMovesToTheStateNamed()
        {
            List<string> log = new List<string>();
            LoggedState idle = new LoggedState(BotActions.IDLE, log), ready = new LoggedState(BotActions.READYIDLE, log);
            BotMasterFSM fsm = new BotMasterFSM();
            fsm.addState(idle);
            fsm.addState(ready);
            fsm.setStartState(idle);
            fsm.startMachine();
            fsm.Update();                       // stays
            idle.next = BotActions.READYIDLE;
            fsm.Update();
            ready.next = BotActions.IDLE;
            fsm.Update();

            // Both inits come first, in the order the states were added, then IDLE's enter. The
            // Update where IDLE names itself adds nothing, and each later Update logs the old
            // state's exit before the new state's enter.
            Assert.Equal(new[] { "IDLE init", "READYIDLE init", "IDLE enter", "IDLE exit", "READYIDLE enter", "READYIDLE exit", "IDLE enter" }, log);
        }

        [Fact]
        public void DormantSubStateIsEnteredOnItsTriggerAndTheChaseFallsBackWhenNoneIsActive()
        {
            List<string> log = new List<string>();
            BotController bot = new GameObject("Bot").AddComponent<BotController>();
            BotFuzzyChaseTheBallDirectFUSM chase = new BotFuzzyChaseTheBallDirectFUSM(bot);
            BotFuzzyPoseToHit pose = new BotFuzzyPoseToHit(bot, true);
            chase.addState(pose);
            LoggedState defendReady = new LoggedState(BotActions.DEFEND_READY, log);
            BotMasterFSM fsm = new BotMasterFSM();
            fsm.addState(chase);
            fsm.addState(defendReady);
            fsm.setStartState(chase);
            fsm.startMachine();

            fsm.Update();                       // only a dormant sub-state: fall back
            Assert.Equal(new[] { "DEFEND_READY init", "DEFEND_READY enter" }, log);

            defendReady.next = BotActions.CHASE_THE_BALL_DIRECT;
            // The machine goes back to the chase, which writes nothing to the log, so
            // DEFEND_READY's exit becomes the third entry.
            fsm.Update();
            defendReady.next = BotActions.DEFEND_READY;
            EventRouter.Instance.Raise(new Trigger_Hit_Pose());
            fsm.Update();                       // the triggered pose is active: the chase stays
            Assert.Equal(BotActions.CHASE_THE_BALL_DIRECT, chase.checkTransitions());
            // There are still three entries (init, enter, exit): the Update after the trigger kept
            // the chase current and did not enter DEFEND_READY again.
            Assert.Equal(3, log.Count);

            // Forcing the pose's transition makes the next Update leave the chase for
            // DEFEND_READY. The checks below expect leaving to zero the pose's activation level
            // and clear its transition.
            pose.currentTransition = BotActions.DEFEND_READY;
            fsm.Update();                       // a sub-state's transition leaves the machine, which resets it
            Assert.Equal("DEFEND_READY enter", log[log.Count - 1]);
            Assert.Equal(0f, pose.activationLevel);
            Assert.Null(pose.currentTransition);
        }
    }
}
