/*
 * Waits between rallies for the first return of the serve, then hands the rally to whichever side
 * must hit next. enter clears the two return flags and subscribes to fade-in, serve and return
 * events, and exit removes the same set. The event handlers only set flags, clear the serve
 * indicator or start the match-point display. checkTransitions reads the flags each time the state
 * machine polls it. Once a fade-in completes with a match point pending, FixedUpdate advances the
 * match-point indicator animation.
 */
using System;
using UnityEngine;
using System.Collections;
using SquashGenerics;
using SquashAICommon;
using SquashEvents;
using AssemblyCSharp;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SquashMatch {

	public class RallyStarting : SquashMatchState {
		/// <summary>
		/// Set by the return handlers and cleared on every enter, so a return seen during an
		/// earlier visit cannot carry over.
		/// </summary>
		bool botReturned_Ball;
		bool humanReturned_Ball;

		private AnimationParamController animParamController;
		/// <summary>
		/// Gates FixedUpdate so the indicator controller is only driven after init has been called
		/// on the match-point path.
		/// </summary>
		private bool bAnimationStarted;

		public RallyStarting(SquashMatchController matchController) : base(matchController) {
			this.ID = SquashMatchStates.RALLY_ABOUT_TO_START;
			// Built once per state object and reused on every entry; its two callbacks set and
			// clear the "Start" bool on the match-point indicator's animator.
			animParamController = new AnimationParamController (matchController.matchPointIndicator.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
		}

		public override Enum checkTransitions() {

			// The bot flag is tested first, so if both return events arrive before a poll, the
			// human gets the turn; either way the aggression meter is started before handing over.
			if (this.botReturned_Ball) {
				matchController.startBotAggressionMeter ();
				return SquashMatchStates.TURN_OF_HUMAN_IN_RALLY;
			} else if (this.humanReturned_Ball) {
				matchController.startBotAggressionMeter ();
				return SquashMatchStates.TURN_OF_BOT_IN_RALLY;
			}
			return this.ID;
		}

		public override void enter() {
			botReturned_Ball = false;
			humanReturned_Ball = false;
			// Each listener added here has a matching RemoveListener in exit; without it, the next
			// entry would subscribe the handler a second time.
			EventRouter.Instance.AddListener<Screen_Fade_In_Complete>(On_Screen_Fade_In_Complete);

			EventRouter.Instance.AddListener<Human_Returned_Ball>(onBallReturnByHuman);
			EventRouter.Instance.AddListener<Bot_Returned_Ball>(onBallReturnByBot);

			// Enabled at the start of each rally; the turn states disable it again when they award
			// the rally.
			matchController.HumanPlayerCollisionVolumeForOpponentCOD.enabled = true;
			bAnimationStarted = false;

			EventRouter.Instance.AddListener<Bot_Started_Serve>(onBotStartedServe);
			EventRouter.Instance.AddListener<Human_Started_Serve>(onHumanStartedServe);

			// When a match point is pending, the fade-in handler plays the indicator audio, so
			// this serve path runs only for ordinary points.
			if (!MatchScoreController.Instance.DisplayMatchPoint) {
				int SoundClipIndex = 0;
				if (matchController.BotWonTheRally) {
					matchController.PlayerNameClipLookup.TryGetValue (SquashMatchParams.Instance.BotName, out SoundClipIndex);
				} else {
					matchController.PlayerNameClipLookup.TryGetValue (SquashMatchParams.Instance.HumanPlayerName, out SoundClipIndex);
				}

				// The state is not a MonoBehaviour, so the coroutine has to be hosted on the
				// controller.
				matchController.StartCoroutine(WaitToPlayServeAudio());
			}
		}

		public override void FixedUpdate() {
			if (bAnimationStarted) {
				animParamController.Update ();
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

		private void On_Screen_Fade_In_Complete(Screen_Fade_In_Complete evt) {
			if (MatchScoreController.Instance.DisplayMatchPoint) {
				MatchScoreController.Instance.MatchPointInfoDisplayed ();
				// Set before init so the next FixedUpdate starts driving the indicator controller.
				bAnimationStarted = true;
				animParamController.init ();
				matchController.matchPointIndicator.GetComponent<AudioSource> ().Play ();

				// Both score texts are reset to "0" only on the match-point path.
				matchController.HumanScoreIndicator.GetComponent<Text>().text = "0";
				matchController.BotScoreIndicator.GetComponent<Text>().text = "0";
			}
		}

		private void onBotStartedServe (Bot_Started_Serve evt) {
			// Either side starting a serve clears the serve indicator.
			matchController.resetServeIndicatorDisplay ();
		}

		private void onHumanStartedServe (Human_Started_Serve evt) {
			matchController.resetServeIndicatorDisplay ();
		}

		private void onBallReturnByHuman(Human_Returned_Ball returnEvent) {
			this.humanReturned_Ball = true;
		}

		private void onBallReturnByBot(Bot_Returned_Ball returnEvent) {
			this.botReturned_Ball = true;
		}

		private IEnumerator WaitToPlayServeAudio() {
			float timer = GameConstants.TimeGapForServeAudioPlay;
			while (timer >= 0) {
				yield return 0;
				timer -= Time.deltaTime;
			}
		}

		public override void exit() {
			EventRouter.Instance.RemoveListener<Screen_Fade_In_Complete>(On_Screen_Fade_In_Complete);
			EventRouter.Instance.RemoveListener<Human_Returned_Ball>(onBallReturnByHuman);
			EventRouter.Instance.RemoveListener<Bot_Returned_Ball>(onBallReturnByBot);
			// Reset runs on every exit, even when no match point was shown and the indicator never
			// started.
			animParamController.Reset ();

			EventRouter.Instance.RemoveListener<Bot_Started_Serve>(onBotStartedServe);
			EventRouter.Instance.RemoveListener<Human_Started_Serve>(onHumanStartedServe);
		}
	}
}
