/*
 * State contract: an identity, entry and exit, a transition check returning the next state's ID,
 * and Unity per-frame callbacks.
 */
using UnityEngine;
using System;

namespace SquashGenerics {
	public interface IState {

		Enum getID();

		void init();
		
		void enter();

		Enum checkTransitions();

		void FixedUpdate ();

		void Update();
		
		void LateUpdate ();

		void OnAnimatorIKCallback(int layerIndex);
		
		void exit();

	}

}
