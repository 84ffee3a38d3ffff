using System;

namespace SquashGenerics {
	/// <summary>
	/// Base of every state of an FSMachineMaster. A subclass sets ID in its constructor and returns
	/// it from getID; checkTransitions returns its own ID to stay.
	/// </summary>
	public abstract class FSMState<T> : IState {

		protected T ID;

		public abstract Enum getID();

		public virtual void init() {
		}

		public virtual void enter() {
		}

		public abstract Enum checkTransitions();

		public virtual void FixedUpdate () {
		}

		public virtual void Update() {
		}

		public virtual void LateUpdate () {
		}

		public virtual void OnAnimatorIKCallback(int layerIndex) {
		}

		public virtual void exit() {
		}

	}

}
