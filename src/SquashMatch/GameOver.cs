/*
 * Runs the game-over state of the squash match state machine. On entry it reads the stars and
 * points earned from MatchScoreController, saves the new total and reveals the stars one at a
 * time: a coroutine staggers each star's start, FixedUpdate drives the animators of the stars that
 * are ready, and the Star1Done to Star3Done events play each star's audio and particles. When the
 * last awarded star reports done, the score and bonus texts count up and the star listeners are
 * dropped. A completed rewarded ad adds a further reward and counts the final score up again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SquashGenerics;
using SquashAICommon;
using AssemblyCSharp;

namespace SquashMatch
{
    /// <summary>
    /// <para>
    /// The GameOver class is the state object that defines how the squash match state machine should behave when
    /// the the game is over.
    /// </para>
    /// <para>
    /// One particular point of interest is that we stop the squash match state machine and wait for the ad to play.
    /// </para>
    /// </summary>
    public class GameOver : SquashMatchState
    {
        /// <summary>
        /// Set from MatchScoreController on entry; it sizes both arrays below and bounds the loop
        /// in FixedUpdate, so the arrays and this count must agree.
        /// </summary>
        private int starsAwarded;
        /// <summary>
        /// These points are read on entry only when at least one star is earned. initialScore is
        /// the base shown first, and extraScore and bonus are counted up on screen after the last
        /// star.
        /// </summary>
        private int initialScore;
        private int extraScore;
        private int bonus;
        /// <summary>
        /// Set only when a rewarded ad completes; it is the target that FinalScoreAwarded counts up
        /// to.
        /// </summary>
        private int finalScoreReward;
        /// <summary>
        /// One flag per awarded star, set by WaitToRenderStar; FixedUpdate updates a star's
        /// animator only once its flag is true.
        /// </summary>
        private bool[] animationControllerReadyToAnimate;

        /// <summary>
        /// Index i wraps StarAwardPlaceholderAnimators[i], the same index used for
        /// StarAwardParticleSystems in the star-done handlers.
        /// </summary>
        private AnimationParamController[] animParamControllers;

        public GameOver(SquashMatchController matchController) : base(matchController) {
            ID = SquashMatchStates.GAME_OVER;
        }

        /// <summary>
        /// <para>The game is over, so the state never changes.</para>
        /// </summary>
        /// <returns>Its own ID.</returns>
        public override Enum checkTransitions() {
            return ID;
        }

        /// <summary>
        /// <para>Reset class variables, ready for start.</para>
        /// </summary>
        public override void enter() {
            matchController.OnGameOver();

            starsAwarded = MatchScoreController.Instance.GetStarsToBeAwarded();

            // With no stars, no star listeners, animators or score values are set up, and only the
            // rewarded-ad listener below is added.
            if (starsAwarded > 0)
            {
                // Each case subscribes to the done event of every star it will show and builds one
                // animator wrapper per star. For example, with 2 stars, Star1Done and Star2Done
                // are heard and animators 0 and 1 are used.
                switch (starsAwarded)
                {
                    case 1:
                        EventRouter.Instance.AddListener<SquashEvents.Star1Done>(OnStar1Done);
                        animationControllerReadyToAnimate = new bool[] { false };
                        animParamControllers = new AnimationParamController[] 
                        { 
                            new AnimationParamController(matchController.StarAwardPlaceholderAnimators[0], setAnimationParams, 
                                resetAnimationParams)};
                        break;
                    case 2:
                        EventRouter.Instance.AddListener<SquashEvents.Star1Done>(OnStar1Done);
                        EventRouter.Instance.AddListener<SquashEvents.Star2Done>(OnStar2Done);
                        animationControllerReadyToAnimate = new bool[] { false, false };
                        animParamControllers = new AnimationParamController[] 
                        { 
                            new AnimationParamController(matchController.StarAwardPlaceholderAnimators[0], setAnimationParams, 
								resetAnimationParams),
							new AnimationParamController(matchController.StarAwardPlaceholderAnimators[1], setAnimationParams, 
								resetAnimationParams)
						};
                        break;
                    case 3:
                        EventRouter.Instance.AddListener<SquashEvents.Star1Done>(OnStar1Done);
                        EventRouter.Instance.AddListener<SquashEvents.Star2Done>(OnStar2Done);
                        EventRouter.Instance.AddListener<SquashEvents.Star3Done>(OnStar3Done);
                        animationControllerReadyToAnimate = new bool[] { false, false, false };
                        animParamControllers = new AnimationParamController[]
                        {
							new AnimationParamController(matchController.StarAwardPlaceholderAnimators[0], setAnimationParams,
                                resetAnimationParams),
							new AnimationParamController(matchController.StarAwardPlaceholderAnimators[1], setAnimationParams,
                                resetAnimationParams),
                            new AnimationParamController(matchController.StarAwardPlaceholderAnimators[2], setAnimationParams,
                                resetAnimationParams)
                        };
                        break;
                    default:
                        break;
                }

                // Initialize the parameters for each animator controller.
                foreach (AnimationParamController controller in animParamControllers)
                {
					// Every wrapper is initialised before WaitToRenderStar starts, since
					// FixedUpdate calls Update on a wrapper as soon as its flag turns true.
					controller.init();
				}

                // Started on the match controller, which hosts every coroutine of this state.
                matchController.StartCoroutine(WaitToRenderStar());

                initialScore = MatchScoreController.Instance.GetPointsToBeAwarded();
                extraScore = MatchScoreController.Instance.GetExtraPointsToBeAwarded();
                bonus = MatchScoreController.Instance.GetBonusToBeAwarded();
                // Only the base points are shown at first; FinalScore later counts extraScore onto
                // this value.
                matchController.FinalScore.text = initialScore.ToString();
                // The saved total already includes the extra points and bonus, although the screen
                // reveals them later.
                GameData.Instance.Save(GameData.Instance.HumanPlayerScore + initialScore + extraScore + bonus);
            }
            // Added whether or not stars were awarded, and removed in exit.
            EventRouter.Instance.AddListener<SquashEvents.Rewarded_Ad_Complete>(OnRewardedAdComplete);
        }

        /// <summary>
        /// <para>Updates the animation of every star that is ready to be animated.</para>
        /// </summary>
        public override void FixedUpdate() {
            // starsAwarded bounds the loop, so with zero stars nothing runs here.
            for (int i = 0; i < starsAwarded; i++)
            {
                if (animationControllerReadyToAnimate[i])
                {
                    animParamControllers[i].Update();
                }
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
        private void setAnimationParams(Animator AnimatorComponent) {
            // Start is the name of the bool parameter that each star animator must define.
            AnimatorComponent.SetBool("Start", true);
        }

        /// <summary>
        /// <para>
        /// Resets the animation so that we can play it again later. This is called by the AnimationParamController class.
        /// </para>
        /// </summary>
        /// <param name="AnimatorComponent">The Animator component that contains placeholder animation clips for the option.</param>
        private void resetAnimationParams(Animator AnimatorComponent) {
            AnimatorComponent.SetBool("Start", false);
        }

		/// <summary>
		/// <para>
		/// Responds to the Star1Done event.
		/// </para>
		/// </summary>
		/// <param name="evt">Evt.</param>
		public void OnStar1Done(SquashEvents.Star1Done evt)
		{
            matchController.PlayStarAwardAudio();
            matchController.StarAwardParticleSystems[0].Play();
            // Only the last awarded star finishes the sequence. With 2 stars this check fails
            // here, and Star2Done does the work instead.
            if (starsAwarded == 1)
            {
                UpdateFinalScoreAndBonus();
                CleanUp();
            }
        }

        /// <summary>
        /// <para>
        /// Responds to the Star2Done event.
        /// </para>
        /// </summary>
        /// <param name="evt">Evt.</param>
        public void OnStar2Done(SquashEvents.Star2Done evt)
        {
            matchController.PlayStarAwardAudio();
            matchController.StarAwardParticleSystems[1].Play();
            if (starsAwarded == 2)
            {
                UpdateFinalScoreAndBonus();
                CleanUp();
            }
        }

        /// <summary>
        /// <para>
        /// Responds to the Star3Done event.
        /// </para>
        /// </summary>
        /// <param name="evt">Evt.</param>
        public void OnStar3Done(SquashEvents.Star3Done evt)
        {
            matchController.PlayStarAwardAudio();
            matchController.StarAwardParticleSystems[2].Play();
            // Star3Done is subscribed only when three stars are awarded, so it always ends the
            // sequence.
            UpdateFinalScoreAndBonus();
            CleanUp();
        }

        private void UpdateFinalScoreAndBonus()
        {
            matchController.StartCoroutine(FinalScore());
        }

        private void CleanUp()
        {
            // Removes exactly the listeners that enter added for the same star count, then resets
            // every animator wrapper so the star clips can play again.
            switch (starsAwarded)
            {
                case 1:
                    EventRouter.Instance.RemoveListener<SquashEvents.Star1Done>(OnStar1Done);
                    break;
                case 2:
                    EventRouter.Instance.RemoveListener<SquashEvents.Star1Done>(OnStar1Done);
                    EventRouter.Instance.RemoveListener<SquashEvents.Star2Done>(OnStar2Done);
                    break;
                case 3:
                    EventRouter.Instance.RemoveListener<SquashEvents.Star1Done>(OnStar1Done);
                    EventRouter.Instance.RemoveListener<SquashEvents.Star2Done>(OnStar2Done);
                    EventRouter.Instance.RemoveListener<SquashEvents.Star3Done>(OnStar3Done);
                    break;
                default:
                    break;
            }

            foreach (AnimationParamController controller in animParamControllers)
            {
				controller.Reset();
			}
        }

        private void setReadyStarAnimation(int index)
        {
            animationControllerReadyToAnimate[index] = true; // this will commence playing the animations of the star controller.
        }

        /// <summary>
        /// With a gap of g seconds, star 0 is flagged after about g, star 1 after about 2g, and so
        /// on. yield return 0 waits one frame, and deltaTime is subtracted after it.
        /// </summary>
        private System.Collections.IEnumerator WaitToRenderStar()
        {
            int i = 0;
            while (i < starsAwarded)
            {
                float timer = GameConstants.TimeGapForStarsRender;
                while (timer >= 0f)
                {
                    yield return 0;
                    timer -= Time.deltaTime;
                }
                setReadyStarAnimation(i);
                i += 1;
            }
        }

        /// <summary>
        /// Counts up from initialScore in ScoreandBonusRenderIncrement steps, one per frame. For
        /// example, with a step of 10 and extraScore 35 it shows initial+10, +20, +30, then the
        /// exact initial+35. Bonus starts only when this finishes, so the two counters run one
        /// after the other.
        /// </summary>
        private System.Collections.IEnumerator FinalScore()
        {
            int i = GameConstants.ScoreandBonusRenderIncrement;
            while (i < extraScore)
            {
                matchController.FinalScore.text = (initialScore + i).ToString();
                yield return 0;
                i += GameConstants.ScoreandBonusRenderIncrement;
            }
            matchController.FinalScore.text = (initialScore + extraScore).ToString();
            matchController.StartCoroutine(Bonus());
        }

        /// <summary>
        /// Uses the same stepping as FinalScore but on the Bonus text, and ends on the exact bonus
        /// value. A bonus at or below the step shows its value at once.
        /// </summary>
        private System.Collections.IEnumerator Bonus()
        {
            int i = GameConstants.ScoreandBonusRenderIncrement;
            while (i < bonus)
            {
                matchController.Bonus.text = i.ToString();
                yield return 0;
                i += GameConstants.ScoreandBonusRenderIncrement;
            }
            matchController.Bonus.text = bonus.ToString();
        }

        /// <summary>
        /// If the bot won, the reward is the fixed OnLoseRewardForVideoAd. Otherwise it is
        /// initialScore times OnWinRewardMultiplierForVideoAd (for example, 100 times 2 gives 200),
        /// and extraScore and bonus are added to the saved total as well.
        /// </summary>
        private void OnRewardedAdComplete(SquashEvents.Rewarded_Ad_Complete evt)
        {
            if (matchController.BotWonTheRally)
            {
                finalScoreReward = GameConstants.OnLoseRewardForVideoAd;
                GameData.Instance.Save(GameData.Instance.HumanPlayerScore + finalScoreReward);
            }
            else
            {
                finalScoreReward = initialScore * GameConstants.OnWinRewardMultiplierForVideoAd;
                GameData.Instance.Save(GameData.Instance.HumanPlayerScore + finalScoreReward + extraScore + bonus);
            }
            matchController.StartCoroutine(FinalScoreAwarded());
        }

        /// <summary>
        /// Counts the on-screen score from initialScore up to finalScoreReward in
        /// RewardScoreRenderIncrement steps, one per frame, then sets the exact reward. If the
        /// reward is not above initialScore, the text jumps straight to it.
        /// </summary>
        private System.Collections.IEnumerator FinalScoreAwarded()
        {
            int i = initialScore;
            while (i < finalScoreReward)
            {
                matchController.FinalScore.text = i.ToString();
                yield return 0;
                i += GameConstants.RewardScoreRenderIncrement;
            }
            matchController.FinalScore.text = finalScoreReward.ToString();
        }

        /// <summary>
        /// <para>
        /// Clean up object references and data.
        /// </para>
        /// </summary>
        public override void exit() {
            // Star listeners are not removed here; CleanUp drops them when the last star finishes.
            EventRouter.Instance.RemoveListener<SquashEvents.Rewarded_Ad_Complete>(OnRewardedAdComplete);
        }
    }
}
