using System;

namespace SquashGenerics {
	/// <summary>
	/// Sub-state of a FuSMachine. It runs while activationLevel is above zero. A triggerable
	/// sub-state starts dormant and waits, from enterWhileInactive, for the event that activates it.
	/// </summary>
	public abstract class FuSMState {

		public float activationLevel;

		/// <summary>
		/// Set to another state's ID to make the whole machine leave for it; null means stay.
		/// </summary>
		public Enum currentTransition;

		private bool bTriggerable;

		public FuSMState(bool IsTriggerable) {
			bTriggerable = IsTriggerable;
		}

		public bool isTriggerable() {
			return bTriggerable;
		}

		public virtual void init() {
		}

		public abstract void enter();

		/// <summary>
		/// Called when the machine is entered while this triggerable sub-state is dormant.
		/// </summary>
		public virtual void enterWhileInactive() {
		}

		public abstract void FixedUpdate ();

		public abstract void Update();

		public virtual void LateUpdate () {
		}

		public virtual void OnAnimatorIKCallback(int layerIndex) {
		}

		public abstract void exit();

		/// <summary>
		/// Puts the activation back to its start, dormant for a triggerable sub-state and active
		/// otherwise, and clears currentTransition.
		/// </summary>
		public virtual void resetActivation() {
			activationLevel = bTriggerable ? 0.0f : 1.0f;
			currentTransition = null;
		}

	}

}
