/*
 * A pass-through match state that does nothing per frame and always asks to move to
 * RALLY_ABOUT_TO_START at its first transition check.
 */
using System;
using UnityEngine;
using AssemblyCSharp;
using SquashAICommon;
using SquashGenerics;

namespace SquashMatch {
	public class MatchStarting : SquashMatchState {
		public MatchStarting(SquashMatchController matchController) : base(matchController) {
			ID = SquashMatchStates.MATCH_STARTING;
		}

		public override Enum checkTransitions() {
			return SquashMatchStates.RALLY_ABOUT_TO_START;
		}

		public override void FixedUpdate() {
		}

		public override void Update() {
		}
	}
}
