using UnityEngine;

namespace SquashAICommon
{
	/// <summary>
	/// Runs a set/reset pair of animator flag callbacks once per activation: set is applied on the
	/// first Update outside a layer 0 transition, reset only if set ran.
	/// </summary>
	public class AnimationParamController 
	{
		//----------------------------- public delegates defined for allowing different players call private methods to set and reset player animation params - chaseTheBall strategy is where it is used ------------------
		public delegate void setAnimationParams(Animator AnimatorComponent);
		public delegate void resetAnimationParams(Animator AnimatorComponent);
		//--------------- private members --------------------

		private Animator AnimatorComponent;

		private bool resetAnimParams = false;
		private bool animationStarted = false;

		//------------------ methods having the strategy pattern logic --------------
		setAnimationParams set;
		resetAnimationParams reset;

		public AnimationParamController (Animator AnimatorComponent, setAnimationParams set, resetAnimationParams reset)
		{
			this.AnimatorComponent = AnimatorComponent;
			this.set = set;
			this.reset = reset;
		}

		public void init()
		{
			this.resetAnimParams = false;
			this.animationStarted = false;
		}

		public void Update()
		{
			// Waits out any layer 0 transition so the flags are not set while the animator is
			// still blending.
			if(!animationStarted && !AnimatorComponent.IsInTransition(0))
			{
				set(AnimatorComponent);
				resetAnimParams = true;
				animationStarted = true;
			}
		}

		public void Pause()
		{
			AnimatorComponent.speed = 0.0f;
		}

		public void Resume()
		{
			AnimatorComponent.speed = 1.0f;
		}

		public void Reset()
		{
			// Guards against clearing flags that were never set, and makes a second Reset a no-op
			// until the next set.
			if(resetAnimParams)
			{
				reset(AnimatorComponent);
				resetAnimParams = false;
			}
		}
	}
}
