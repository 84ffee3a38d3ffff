/*
 * Contract for a player defense behaviour: setup, per-step execution, readiness check, animator
 * parameter handling and reset.
 */
using UnityEngine;
using FuzzyLogic;

namespace SquashAICommon{
	public interface IPlayerDefenseStrategy {
		void init ();
		void Execute ();
		bool hasPlayerReachedReadyPoint();
		void setAnimationParams(Animator AnimatorComponent);
		void resetAnimationParams(Animator AnimatorComponent);
		void reset ();
	}
}
