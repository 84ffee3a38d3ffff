using UnityEngine;
using SquashAICommon;
using SquashGenerics;

namespace SquashBot
{
    /// <summary>
    /// Adapts the shared rally indicator to the bot by inverting the human-centred events: a rally
    /// the human won counts as lost for the bot, and the reverse.
    /// </summary>
    public class RallyStatusIndicatorForBot : RallyStatusIndicator
    {
        public RallyStatusIndicatorForBot(System.Enum ID, notify OnWonFunc, notify OnLostFunc)
            : base(ID, OnWonFunc, OnLostFunc)
        {
        }

        public override System.Enum checkTransitions()
        {
            // Won is checked first, so if both flags are set the bot goes to WON.
            if (RallyWon)
            {
                return BotActions.WON;
            }
            if (RallyLost)
            {
                return BotActions.LOST;
            }
            return ID;
        }

        protected override void OnRallyWon(SquashEvents.Human_Won_Rally returnEvent)
        {
            // The human winning means the bot lost, hence RallyLost rather than RallyWon.
            RallyLost = true;
        }

        protected override void OnRallyLost(SquashEvents.Human_Lost_Rally returnEvent)
        {
            RallyWon = true;
        }
    }
}
