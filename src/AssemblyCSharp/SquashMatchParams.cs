namespace AssemblyCSharp
{
    /// <summary>
    /// Setup of the match being chosen or played: the two characters, the stadium, who serves
    /// first and whether the human's last serve landed where it had to. destroy() drops the
    /// instance, so the next Instance starts again from the defaults below.
    /// </summary>
    public sealed class SquashMatchParams
    {
        private static SquashMatchParams instance;
        public static SquashMatchParams Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SquashMatchParams();
                }
                return instance;
            }
        }

        /// <summary>
        /// Starts on the first character, which is open from the first start; the selection
        /// screen looks this name up among the character prefabs.
        /// </summary>
        private string humanPlayerName = "Jojo";
        public string HumanPlayerName
        {
            get { return humanPlayerName; }
        }

        private string botName = "Jessie";
        public string BotName
        {
            get { return botName; }
        }

        /// <summary>
        /// 0-based; the stadium prefab loaded for it is named CurrentStadium + 1.
        /// </summary>
        private int currentStadium = 0;
        public int CurrentStadium
        {
            get { return currentStadium; }
        }

        private bool bBotServesAtMatchStart = false;
        public bool BotServesAtMatchStart
        {
            get { return bBotServesAtMatchStart; }
        }

        /// <summary>
        /// Nothing sets it: the human always starts in the right box and the bot in the left.
        /// </summary>
        private bool bHumanIsInTheRightServiceBoxAtMatchStart = true;
        public bool HumanIsInTheRightServiceBoxAtMatchStart
        {
            get { return bHumanIsInTheRightServiceBoxAtMatchStart; }
        }

        /// <summary>
        /// Cleared when the human serves, set once the serve lands in the right box.
        /// </summary>
        private bool bValidServeByHuman = false;
        public bool ValidServeByHuman
        {
            get { return bValidServeByHuman; }
        }

        private SquashMatchParams()
        {
        }

        public void setHumanPlayer(string name)
        {
            humanPlayerName = name;
        }

        public void setBot(string name)
        {
            botName = name;
        }

        public void setCurrentStadium(int index)
        {
            currentStadium = index;
        }

        public void setBotToServeAtMatchStart(bool botServes)
        {
            bBotServesAtMatchStart = botServes;
        }

        public void setHumanServeStatus(bool valid)
        {
            bValidServeByHuman = valid;
        }

        public void destroy()
        {
            instance = null;
        }
    }
}
