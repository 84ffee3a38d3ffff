/*
 * Turns the rally result flags into human state IDs. Won is checked before lost, so WON is
 * returned if both are set, and ID otherwise. The event handlers only set the flags.
 */
using SquashAICommon;
using SquashEvents;
using System;

namespace SquashHumanPlayer
{
    public class RallyStatusIndicatorForHuman : RallyStatusIndicator
    {
        public RallyStatusIndicatorForHuman(Enum ID, notify OnWonFunc, notify OnLostFunc) : base(ID, OnWonFunc, OnLostFunc) {}

        public override Enum checkTransitions()
        {
            if (RallyWon)
            {
                return HumanActions.WON;
            }

            if (RallyLost)
            {
                return HumanActions.LOST;
            }
            return ID;
        }

        protected override void OnRallyWon(Human_Won_Rally returnEvent)
        {
            RallyWon = true;
        }

        protected override void OnRallyLost(Human_Lost_Rally returnEvent)
        {
            RallyLost = true;
        }
    }
}
