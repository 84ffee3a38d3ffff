/*
 * Rally turn states for a squash match: a shared base judges each shot from ball events, and bot
 * and human subclasses decide who is awarded the point. TurnOfPlayer.enter clears the per-turn
 * counters and subscribes to floor, front-wall, player-hit, collision, out-of-area and
 * invalid-serve events. The first of these events that decides the rally unhooks all of them and
 * calls onOpponentLost or onSelfLost, and some cases also start an indicator animation that
 * FixedUpdate advances. checkTransitions then moves to RALLY_ENDED, or passes the turn when the
 * subclass saw its own return event first. Subclass enter and exit call the base first.
 */
using System;
using UnityEngine;
using SquashGenerics;
using SquashAICommon;
using AssemblyCSharp;

namespace SquashMatch {
	public class SquashMatchMasterFSM : FSMachineMaster<SquashMatchStates> {
		public SquashMatchMasterFSM() {
		}
	}

	public abstract class SquashMatchState : FSMState<SquashMatchStates> {

		protected SquashMatchController matchController;

		public SquashMatchState(SquashMatchController matchController) {
			this.matchController = matchController;
		}

		/// <summary>
		/// Returns the ID assigned by each concrete state's constructor.
		/// </summary>
		public override Enum getID() {
			return this.ID;
		}

	}

	public class TurnOfBot : TurnOfPlayer {

		public TurnOfBot(SquashMatchController matchController) : base(matchController) {
			this.ID = SquashMatchStates.TURN_OF_BOT_IN_RALLY;
		}

		public override Enum checkTransitions() {
			// A return after the rally was already awarded (its events unhooked) does not pass the
			// turn; the base rule then ends the rally.
			if (this.bBallReturned && !this.bEventsUnHooked) {
				return SquashMatchStates.TURN_OF_HUMAN_IN_RALLY;
			}
			return base.checkTransitions();
		}

		public override void enter() {
			base.enter();
			// Added after base.enter has cleared bBallReturned, so every turn starts with the flag
			// false.
			EventRouter.Instance.AddListener<SquashEvents.Bot_Returned_Ball>(onBallReturnByBot);
			matchController.BotCollisionVolume.enabled = true;
		}

		public override void Update() {
		}

		protected override void onOpponentLost() {
			// In the bot's turn, onOpponentLost awards the rally to the bot; the human's
			// cross-check volume enabled in RallyStarting is switched off along with the bot's
			// volume.
			matchController.BotWonTheRally = true;
			matchController.BotCollisionVolume.enabled = false;
			matchController.HumanPlayerCollisionVolumeForOpponentCOD.enabled = false;
			EventRouter.Instance.Raise<SquashEvents.Human_Lost_Rally>(new SquashEvents.Human_Lost_Rally());
		}

		protected override void onSelfLost() {
			matchController.BotWonTheRally = false;
			matchController.BotCollisionVolume.enabled = false;
			matchController.HumanPlayerCollisionVolumeForOpponentCOD.enabled = false;
			EventRouter.Instance.Raise<SquashEvents.Human_Won_Rally>(new SquashEvents.Human_Won_Rally());
		}

		private void onBallReturnByBot(SquashEvents.Bot_Returned_Ball returnEvent) {
			this.bBallReturned = true;
		}

		public override void exit() {
			base.exit();
			EventRouter.Instance.RemoveListener<SquashEvents.Bot_Returned_Ball>(onBallReturnByBot);
		}
	}

	public class TurnOfHuman : TurnOfPlayer {

		private AnimationParamController volleyPlayIndicatorAnimParamController;
		/// <summary>
		/// Stays true once triggered until the next enter, so the volley indicator starts at most
		/// once per turn.
		/// </summary>
		private bool bVolleyPlayIndicatorAnimationStarted;

		public TurnOfHuman(SquashMatchController matchController) : base(matchController) {
			this.ID = SquashMatchStates.TURN_OF_HUMAN_IN_RALLY;
			volleyPlayIndicatorAnimParamController = new AnimationParamController (matchController.VolleyPlayIndicator.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
		}

		public override Enum checkTransitions() {
			// Same rule as TurnOfBot: a return only passes the turn if the rally has not already
			// been decided.
			if (this.bBallReturned && !this.bEventsUnHooked) {
				return SquashMatchStates.TURN_OF_BOT_IN_RALLY;
			}
			return base.checkTransitions();
		}

		public override void enter() {
			base.enter();
			EventRouter.Instance.AddListener<SquashEvents.Human_Returned_Ball>(onBallReturnByHuman);
			matchController.HumanPlayerCollisionVolume.enabled = true;
			bVolleyPlayIndicatorAnimationStarted = false;
		}

		public override void FixedUpdate() {
			base.FixedUpdate ();

			if (bVolleyPlayIndicatorAnimationStarted) {
				this.volleyPlayIndicatorAnimParamController.Update ();
			} else if (PlayersParams.Instance.HumanWillPlayVolley) {
				bVolleyPlayIndicatorAnimationStarted = true;
				this.volleyPlayIndicatorAnimParamController.init();
				PlayersParams.Instance.HumanWillPlayVolleyNext(false);
			}
		}

		public override void Update() {
		}

		private void setAnimationParams(Animator AnimatorComponent) {
			AnimatorComponent.SetBool ("Start", true);
		}

		private void resetAnimationParams(Animator AnimatorComponent) {
			AnimatorComponent.SetBool ("Start", false);
		}

		protected override void onOpponentLost() {
			// In the human's turn, onOpponentLost awards the rally to the human, which mirrors
			// TurnOfBot.
			matchController.BotWonTheRally = false;
			matchController.HumanPlayerCollisionVolume.enabled = false;
			matchController.HumanPlayerCollisionVolumeForOpponentCOD.enabled = false;
			EventRouter.Instance.Raise<SquashEvents.Human_Won_Rally>(new SquashEvents.Human_Won_Rally());
		}

		protected override void onSelfLost() {
			matchController.BotWonTheRally = true;
			matchController.HumanPlayerCollisionVolume.enabled = false;
			matchController.HumanPlayerCollisionVolumeForOpponentCOD.enabled = false;
			EventRouter.Instance.Raise<SquashEvents.Human_Lost_Rally>(new SquashEvents.Human_Lost_Rally());
		}

		private void onBallReturnByHuman(SquashEvents.Human_Returned_Ball returnEvent) {
			this.bBallReturned = true;
		}

		public override void exit() {
			base.exit();
			EventRouter.Instance.RemoveListener<SquashEvents.Human_Returned_Ball>(onBallReturnByHuman);
			this.volleyPlayIndicatorAnimParamController.Reset ();
		}
	}

	public abstract class TurnOfPlayer : SquashMatchState {

		/// <summary>
		/// Counts floor bounces in this turn; a second bounce after the front wall has been hit
		/// ends the rally.
		/// </summary>
		private int numFloorHits;
		/// <summary>
		/// Must already be set when the ball lands, or that floor hit ends the rally through
		/// onOpponentLost.
		/// </summary>
		private bool bBallHasHitFrontWall;
		protected bool bBallReturned;
		protected bool bRallyComplete;
		/// <summary>
		/// Marks the rally as decided: it stops exit from unhooking a second time and stops the
		/// subclasses from passing the turn on a late return.
		/// </summary>
		protected bool bEventsUnHooked;

		private AnimationParamController ballOutAnimParamController;
		private bool bBallOutAnimationStarted;

		private AnimationParamController ballSecondBounceAnimParamController;
		private bool bBallSecondBounceAnimationStarted;

		private AnimationParamController serveFaultAnimParamController;
		private bool bServeFaultAnimationStarted;

		public TurnOfPlayer(SquashMatchController matchController) : base(matchController) {
			// Each indicator has its own controller and started flag, and all three share the
			// callbacks that set and clear "Start".
			ballOutAnimParamController = new AnimationParamController (matchController.BallHitOutAreaIndicator.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
			ballSecondBounceAnimParamController = new AnimationParamController (matchController.BallSecondBounceIndicator.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
			serveFaultAnimParamController = new AnimationParamController (matchController.ServeFaultIndicator.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
		}

		public override void enter() {
			// The same state object is reused across turns, so every counter and flag is reset on
			// each entry.
			this.numFloorHits = 0;
			this.bBallHasHitFrontWall = false;
			this.bBallReturned = false;
			this.bRallyComplete = false;
			this.bEventsUnHooked = false;
			EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_Floor>(onBallHitFloor);
			EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_FrontWall>(onBallHitFrontWall);
			EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_Player>(onBallHitOpponent);
			EventRouter.Instance.AddListener<SquashEvents.Players_Collided>(onPlayersCollided);

			bBallOutAnimationStarted = false;
			EventRouter.Instance.AddListener<SquashEvents.BallHitOutArea>(onBallHitOutArea);

			bBallSecondBounceAnimationStarted = false;

			bServeFaultAnimationStarted = false;
			EventRouter.Instance.AddListener<SquashEvents.InvalidServe>(onInvalidServe);
		}

		/// <summary>
		/// Subclasses decide the winner: onOpponentLost awards the rally to the player named by the
		/// state, and onSelfLost awards it to the other player.
		/// </summary>
		protected abstract void onOpponentLost();

		protected abstract void onSelfLost();

		public override Enum checkTransitions() {

			// Set directly by the no-front-wall, player-hit and collision handlers, and by
			// FixedUpdate once an indicator animation is running.
			if (this.bRallyComplete) {
				return SquashMatchStates.RALLY_ENDED;
			}
			return this.ID;
		}

		/// <summary>
		/// The else-if chain drives at most one indicator. For out-of-area, second-bounce and
		/// serve-fault cases, bRallyComplete is only set here, so RALLY_ENDED waits for the next
		/// FixedUpdate after the event.
		/// </summary>
		public override void FixedUpdate() {
			if (bBallOutAnimationStarted) {
				this.ballOutAnimParamController.Update ();
				bRallyComplete = true;
			} else if (bBallSecondBounceAnimationStarted) {
				this.ballSecondBounceAnimParamController.Update ();
				bRallyComplete = true;
			} else if (bServeFaultAnimationStarted) {
				this.serveFaultAnimParamController.Update ();
				bRallyComplete = true;
			}
		}

		private void onBallHitOutArea(SquashEvents.BallHitOutArea evt) {
			bBallOutAnimationStarted = true;
			this.ballOutAnimParamController.init ();

			// Unhooking before onOpponentLost means no further ball event in this turn can award
			// the rally again.
			UnHookEvents ();
			bEventsUnHooked = true;
			onOpponentLost();
		}

		private void onInvalidServe(SquashEvents.InvalidServe evt) {
			bServeFaultAnimationStarted = true;
			this.serveFaultAnimParamController.init ();
			
			UnHookEvents ();
			bEventsUnHooked = true;
			onOpponentLost();
		}

		private void setAnimationParams(Animator AnimatorComponent) {
			AnimatorComponent.SetBool ("Start", true);
		}

		private void resetAnimationParams(Animator AnimatorComponent) {
			AnimatorComponent.SetBool ("Start", false);
		}

		/// <summary>
		/// Example: front wall, then floor gives count 1 and nothing happens; a second floor hit
		/// makes 2 &gt; 1, starts the second-bounce indicator and calls onSelfLost. A floor hit
		/// before any front-wall hit calls onOpponentLost and completes the rally at once, with no
		/// indicator.
		/// </summary>
		private void onBallHitFloor(SquashEvents.Ball_Hit_Floor returnEvent) {
			this.numFloorHits += 1;
			if (!this.bBallHasHitFrontWall) { //if didn't hit front wall, the rally is over for the current player
				UnHookEvents();
				bEventsUnHooked = true;
				onOpponentLost();
				bRallyComplete = true;
			}else if (this.numFloorHits > 1) { // player loses if ball hits floor twice
				bBallSecondBounceAnimationStarted = true;
				this.ballSecondBounceAnimParamController.init ();
				
				UnHookEvents();
				bEventsUnHooked = true;
				onSelfLost ();
			}
		}

		private void onBallHitFrontWall(SquashEvents.Ball_Hit_FrontWall returnEvent) {
			this.bBallHasHitFrontWall = true;
		}

		/// <summary>
		/// Any player hit awards the rally through onOpponentLost at once, without an indicator.
		/// </summary>
		private void onBallHitOpponent(SquashEvents.Ball_Hit_Player returnEvent) {
			UnHookEvents();
			bEventsUnHooked = true;
			onOpponentLost();
			bRallyComplete = true;
		}

		private void onPlayersCollided(SquashEvents.Players_Collided returnEvent) {
			UnHookEvents();
			bEventsUnHooked = true;
			onOpponentLost();
			bRallyComplete = true;
		}

		/// <summary>
		/// The subclass return listener is not removed here, because each subclass removes its own
		/// in exit; a return can therefore still be recorded after the rally is decided.
		/// </summary>
		private void UnHookEvents() {
			EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_Floor>(onBallHitFloor);
			EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_FrontWall>(onBallHitFrontWall);
			EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_Player>(onBallHitOpponent);
			EventRouter.Instance.RemoveListener<SquashEvents.Players_Collided>(onPlayersCollided);
			EventRouter.Instance.RemoveListener<SquashEvents.BallHitOutArea>(onBallHitOutArea);
			EventRouter.Instance.RemoveListener<SquashEvents.InvalidServe>(onInvalidServe);
		}

		public override void exit() {
			// Skipped when a deciding event has already unhooked the listeners.
			if (!this.bEventsUnHooked)
				UnHookEvents ();
			// All three indicator controllers are reset on every exit, whether or not they were
			// started.
			this.ballOutAnimParamController.Reset ();
			this.ballSecondBounceAnimParamController.Reset ();
			this.serveFaultAnimParamController.Reset ();
		}
	}
}
