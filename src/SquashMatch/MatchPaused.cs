using System;
using UnityEngine;
using SquashGenerics;

namespace SquashMatch
{
    /// <summary>
    /// <para>
    /// The MatchPaused class is the state object that defines how the squash match state machine should behave when
    /// the the match is paused.
    /// </para>
    /// </summary>
    public class MatchPaused : SquashMatchState
    {
        public MatchPaused(SquashMatchController matchController) : base(matchController) {
            ID = SquashMatchStates.MATCH_PAUSED;
        }

        /// <summary>
        /// <para>The match stays paused, so the state never changes here.</para>
        /// </summary>
        /// <returns>Its own ID.</returns>
        public override Enum checkTransitions() {
            // Leaving the pause is not decided here, since every check returns this state's own
            // ID.
            return ID;
        }

        /// <summary>
        /// Nothing runs per frame while paused.
        /// </summary>
        public override void FixedUpdate() {
        }

        public override void Update() {
        }
    }
}
