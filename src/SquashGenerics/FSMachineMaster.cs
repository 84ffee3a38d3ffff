using System;
using System.Collections.Generic;

namespace SquashGenerics {
	/// <summary>
	/// Root state machine owned by a MonoBehaviour: states are added, the start state set, then the
	/// machine started; the owner forwards its Unity callbacks to it.
	/// </summary>
	public class FSMachineMaster<T> {

		private Dictionary<Enum, IState> states = new Dictionary<Enum, IState>();
		private IState currentState;

		public void addState(IState state) {
			states.Add(state.getID(), state);
		}

		public void setStartState(IState state) {
			currentState = state;
		}

		/// <summary>
		/// Runs init of every state once, then enters the start state.
		/// </summary>
		public void startMachine() {
			foreach (IState state in states.Values) {
				state.init();
			}
			currentState.enter();
		}

		public void FixedUpdate () {
			currentState.FixedUpdate();
		}

		/// <summary>
		/// Updates the current state, then moves to the state its checkTransitions names when that
		/// is another one.
		/// </summary>
		public void Update() {
			currentState.Update();

			Enum nextID = currentState.checkTransitions();
			if (!nextID.Equals(currentState.getID())) {
				currentState.exit();
				currentState = states[nextID];
				currentState.enter();
			}
		}

		public void LateUpdate () {
			currentState.LateUpdate();
		}

		public void OnAnimatorIKCallback(int layerIndex) {
			currentState.OnAnimatorIKCallback(layerIndex);
		}

	}

}
