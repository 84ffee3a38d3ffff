using UnityEngine;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Master FSM for the squash human player
    /// </summary>
    public class HumanSquashPlayerMasterFSM : FSMachineMaster<HumanActions>
    {
        /// <summary>
        /// All behaviour comes from FSMachineMaster keyed by HumanActions.
        /// </summary>
        public HumanSquashPlayerMasterFSM() { }
    }
}
