using System;
using AssemblyCSharp;
using SquashGenerics;
using System.Collections;
using SquashAICommon;
using UnityEngine;
using UnityEngine.Advertisements;

namespace SquashMatch
{
    public class RallyEnded : SquashMatchState
    {
		/// <summary>
		/// Set once the next rally has been prepared after the fade. It is tested before
		/// bMatchOver.
		/// </summary>
		private bool bDone;
        /// <summary>
        /// Lets the fader run only after the 2.5 s wait, and makes init run only once per entry.
        /// </summary>
        private bool bTimerExpired;		// whether or not our internal timer has expired yet

        private AnimationParamController animParamController;
        private bool bMatchOver;					// whether or not the match is over

        public RallyEnded(SquashMatchController matchController) : base(matchController)
        {
            ID = SquashMatchStates.RALLY_ENDED;
            this.matchController = matchController;
            bTimerExpired = false;
            // The fader Animator is looked up once, when the state is built, so ScreenFader must
            // exist by then.
            animParamController = new AnimationParamController(ScreenFader.Instance.FaderObject.GetComponent<Animator>(), 
                setAnimationParams, resetAnimationParams);
        }
        
        /// <summary>
        /// Check if terminating condition has occurred.
        /// </summary>
        /// <returns>If no terminating condition, it returns its ID; otherwise, it returns RALLY_ABOUT_TO_START or GAME_OVER.</returns>
        public override Enum checkTransitions() {
            // The fade handler sets bDone only when the match is not over, so the two flags are
            // never both raised by it.
            if (bDone) 
			{
                return SquashMatchStates.RALLY_ABOUT_TO_START;
			} 
			else if (bMatchOver) 
			{
				return SquashMatchStates.GAME_OVER;
			}
			else 
			{
                return ID;
			}
        }
        
        /// <summary>
        /// Reset class variables, ready for start.
        /// </summary>
        public override void enter() {
            bDone = false;
            bTimerExpired = false;

            matchController.PauseCamera(); 

            // We give a pause of 2.5 seconds for the players to absorb the fact that one of them has won the point. After this, we start the new rally.
            // One big gotcha here is that we need to pause the controller coroutine sometimes while an advertisement is being played. This is because
            // the wait to pause the advertisement timer we are using is a coroutine attached to the object.
            EventRouter.Instance.AddListener<SquashEvents.Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
            // Cleared here and set again only by the fade-out handler.
            bMatchOver = false;
            // The 2.5 s wait, the fade and the score call-out run alongside each other.
            matchController.StartCoroutine(WaitToRestartRally());

            if (!MatchScoreController.Instance.GameOver)
            {
                // Each score is used directly as an index into ScoreClips, bot first and human 0.5
                // s later. For example, bot 3 and human 5 play clip 3, then clip 5.
                matchController.AudioSourceRef.PlayOneShot(matchController.ScoreClips[MatchScoreController.Instance.GetBotScore()]);
                matchController.StartCoroutine(WaitToPlayNextScore());
            }
            else {
                // If the winner's name is missing from PlayerNameClipLookup, TryGetValue leaves 0
                // and the first name clip plays.
                int winnerNameID = 0;
                if (matchController.BotWonTheRally)
                {
                    matchController.PlayerNameClipLookup.TryGetValue(SquashMatchParams.Instance.BotName, out winnerNameID);
                }
                else
                {
                    matchController.PlayerNameClipLookup.TryGetValue(SquashMatchParams.Instance.HumanPlayerName, out winnerNameID);
                }
                matchController.AudioSourceRef.PlayOneShot(matchController.PlayerNameClips[winnerNameID]);
                matchController.StartCoroutine(WaitToPlayWinAudio());
            }

            matchController.stopBotAggressionMeter();
        }

        public override void FixedUpdate() {
            // The fader advances only after the 2.5 s wait has run init.
            if (bTimerExpired) {
                animParamController.Update();
			}
        }

        public override void Update() {
        }

        /// <summary>
        /// <para>
        /// Implements the option animation. This is called by the AnimationParamController class.
        /// </para>
        /// </summary>
        /// <param name="AnimatorComponent">The Animator component that contains placeholder animation clips for the option.</param>
        private void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("Start", true);
        }

        /// <summary>
        /// <para>
        /// Resets the animation so that we can play it again later. This is called by the AnimationParamController class.
        /// </para>
        /// </summary>
        /// <param name="AnimatorComponent">The Animator component that contains placeholder animation clips for the option.</param>
        private void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("Start", false);
        }

        /// <summary>
        /// <para>
        /// Determines if the screen has finished fading out. If so, this method moves on to put all the game objects in
        /// their proper places in order to start the next point. If the match is over, the corresponding checks are done.
        /// </para>
        /// </summary>
        /// <param name="evt">Event containing no data.</param>
        private void On_Screen_Fade_Out_Complete(SquashEvents.Screen_Fade_Out_Complete evt) {
            // When exiting to the main menu, nothing is reset and neither flag is set, so the
            // state stays RALLY_ENDED.
            if (!matchController.ExitingToMainMenu)
            {

                // The match-over flag is read at fade time, not in enter, and this is how a
                // finished match reaches GAME_OVER.
                bMatchOver = MatchScoreController.Instance.GameOver;

                if (!bMatchOver)
                {
                    // An ad is shown only at match point and only when one is ready. The next
                    // rally is set up either way.
                    if (MatchScoreController.Instance.DisplayMatchPoint && Advertisement.IsReady())
                    {
                        animParamController.Pause();
                        Advertisement.Show();
                        animParamController.Resume();
                    }

                    // Put the players where they need to be, and how the ball needs to be served.
                    matchController.swapAndResetPlayers();
                    // The rally winner serves next. The bot gets the service-box flag inverted,
                    // while the human gets it as is.
                    if (matchController.BotWonTheRally)
                    {
                        EventRouter.Instance.Raise(new SquashEvents.Bot_To_Serve_Next(!matchController.HumanIsInTheRightServiceBox));
                    }
                    else
                    {
                        EventRouter.Instance.Raise(new SquashEvents.Human_To_Serve_Next(matchController.HumanIsInTheRightServiceBox));
                    }
                    matchController.ResumeCamera();

                    // We're done!
                    bDone = true;
                }
            }
        }

        /// <summary>
        /// <para>
        /// This coroutine waits 2.5 seconds to start the screen fade. We do this so that the player has a chance to realise that
        /// he lost the point, and why.
        /// </para>
        /// </summary>
        /// <returns>The IEnumerator interface.</returns>
        private System.Collections.IEnumerator WaitToRestartRally()
        {
            // With the >= test the wait runs slightly past 2.5 s and ends on the first frame after
            // it.
            float timer = GameConstants.TimeToRestartRally;
            while (timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }
            // Keeps init from running twice within one entry.
            if (!bTimerExpired)
            {
                animParamController.init();
                bTimerExpired = true;
            }
        }

        private System.Collections.IEnumerator WaitToPlayNextScore()
        {
            float timer = GameConstants.TimeGapForScorePlay;
            while (timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }

            // The human score is read after the delay, so it reflects the value at that moment.
            matchController.AudioSourceRef.PlayOneShot(matchController.ScoreClips[MatchScoreController.Instance.GetHumanScore()]);
        }

        private System.Collections.IEnumerator WaitToPlayWinAudio()
        {
            float timer = GameConstants.TimeGapForWinLoseAudioPlay;
            while (timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }
            
            matchController.AudioSourceRef.PlayOneShot(matchController.WinClip);
        }

        /// <summary>
        /// Clean up object references and data.
        /// </summary>
        public override void exit() {
            // Resets the fader so a later RallyEnded can fade again, and removes the fade listener
            // added in enter.
            animParamController.Reset();
            EventRouter.Instance.RemoveListener<SquashEvents.Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
        }
	}
}
