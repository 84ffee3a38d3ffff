using System;
using System.Collections.Generic;

namespace SquashGenerics {
	/// <summary>
	/// A state of an FSMachineMaster that runs several FuSMState sub-states at once: each sub-state
	/// whose activationLevel is above zero is entered and updated.
	/// </summary>
	public abstract class FuSMachine<T> : FSMState<T> {

		private List<FuSMState> states = new List<FuSMState>();
		private List<FuSMState> activeStates = new List<FuSMState>();

		public void addState(FuSMState state) {
			states.Add(state);
		}

		/// <summary>
		/// The state the machine leaves for when no sub-state is active any more.
		/// </summary>
		public abstract Enum getFallbackID();

		public override void init() {
			foreach (FuSMState state in states) {
				state.init();
			}
		}

		/// <summary>
		/// Dormant triggerable sub-states start waiting for their trigger, the active ones are
		/// entered.
		/// </summary>
		public override void enter() {
			activeStates.Clear();
			foreach (FuSMState state in states) {
				if (state.isTriggerable() && state.activationLevel <= 0.0f) {
					state.enterWhileInactive();
				}
			}
			updateActiveStates();
		}

		/// <summary>
		/// Exits each sub-state whose activation dropped to zero and enters each one that became
		/// active. An exit may raise the trigger of a later sub-state, which is then entered in the
		/// same pass.
		/// </summary>
		private void updateActiveStates() {
			foreach (FuSMState state in states) {
				bool bActive = activeStates.Contains(state);
				if (state.activationLevel > 0.0f && !bActive) {
					activeStates.Add(state);
					state.enter();
				} else if (state.activationLevel <= 0.0f && bActive) {
					activeStates.Remove(state);
					state.exit();
				}
			}
		}

		/// <summary>
		/// Leaves for the first sub-state transition other than this machine's ID, or for the
		/// fallback when no sub-state is active.
		/// </summary>
		public override Enum checkTransitions() {
			foreach (FuSMState state in states) {
				if (state.currentTransition != null && !state.currentTransition.Equals(getID())) {
					return state.currentTransition;
				}
			}
			if (activeStates.Count == 0) {
				return getFallbackID();
			}
			return getID();
		}

		public override void FixedUpdate () {
			updateActiveStates();
			foreach (FuSMState state in activeStates) {
				state.FixedUpdate();
			}
		}

		public override void Update() {
			updateActiveStates();
			foreach (FuSMState state in activeStates) {
				state.Update();
			}
		}

		public override void LateUpdate () {
			foreach (FuSMState state in activeStates) {
				state.LateUpdate();
			}
		}

		public override void OnAnimatorIKCallback(int layerIndex) {
			foreach (FuSMState state in activeStates) {
				state.OnAnimatorIKCallback(layerIndex);
			}
		}

		/// <summary>
		/// Exits the active sub-states, then resets every sub-state's activation so the machine can
		/// be entered again.
		/// </summary>
		public override void exit() {
			foreach (FuSMState state in activeStates) {
				state.exit();
			}
			activeStates.Clear();
			foreach (FuSMState state in states) {
				state.resetActivation();
			}
		}

	}

}
