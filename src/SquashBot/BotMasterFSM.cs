/*
 * The bot's top-level state machine, with BotActions as its state IDs.
 */
using SquashGenerics;

namespace SquashBot
{
    public class BotMasterFSM : FSMachineMaster<BotActions> {
    public BotMasterFSM() { }
    }
}
