namespace AssemblyCSharp
{
    /// <summary>
    /// <para>
    /// Point-a-rally scoring: every rally gives its winner a point, and the first to MaxMatchPoints
    /// (11) wins the match. At 10-10 the match point is announced (DisplayMatchPoint); once it has
    /// been shown (MatchPointInfoDisplayed) both scores restart at 0 and the first to
    /// DecisiveMatchPointScore (2) wins.
    /// </para>
    /// <para>
    /// At game over a won match earns stars and points, a lost one nothing. The instance lives
    /// until Reset(), which starts a new match.
    /// </para>
    /// </summary>
    public sealed class MatchScoreController
    {
        private const int PointsPerRallyWon = 10;
        private const int ExtraPointsPerRallyAhead = 10;
        private const int BonusPerStar = 50;

        private static MatchScoreController instance;
        public static MatchScoreController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MatchScoreController();
                }
                return instance;
            }
        }

        /// <summary>
        /// The scores on the labels, which restart at 0 after the match point.
        /// </summary>
        private int humanScore;
        private int botScore;

        /// <summary>
        /// Rallies won over the whole match, the decisive ones included.
        /// </summary>
        private int humanRalliesWon;
        private int botRalliesWon;

        private bool bDecisiveMatchPoint;
        private bool bHumanWonTheMatch;

        private bool bDisplayMatchPoint;
        public bool DisplayMatchPoint
        {
            get { return bDisplayMatchPoint; }
        }

        private bool bGameOver;
        public bool GameOver
        {
            get { return bGameOver; }
        }

        private MatchScoreController()
        {
        }

        /// <summary>
        /// The human won the rally; returns the human's new score.
        /// </summary>
        public int HumanWon()
        {
            humanScore++;
            humanRalliesWon++;
            checkScore();
            return humanScore;
        }

        /// <summary>
        /// The bot won the rally; returns the bot's new score.
        /// </summary>
        public int HumanLost()
        {
            botScore++;
            botRalliesWon++;
            checkScore();
            return botScore;
        }

        private void checkScore()
        {
            int winningScore = bDecisiveMatchPoint ? GameConstants.DecisiveMatchPointScore : GameConstants.MaxMatchPoints;
            if (humanScore >= winningScore || botScore >= winningScore)
            {
                bGameOver = true;
                bHumanWonTheMatch = humanScore > botScore;
            }
            else if (!bDecisiveMatchPoint && humanScore == GameConstants.MaxMatchPoints - 1 && botScore == GameConstants.MaxMatchPoints - 1)
            {
                bDisplayMatchPoint = true;
            }
        }

        public int GetHumanScore()
        {
            return humanScore;
        }

        public int GetBotScore()
        {
            return botScore;
        }

        /// <summary>
        /// The match point has been shown: the scores restart at 0 for the decisive points.
        /// </summary>
        public void MatchPointInfoDisplayed()
        {
            bDisplayMatchPoint = false;
            bDecisiveMatchPoint = true;
            humanScore = 0;
            botScore = 0;
        }

        /// <summary>
        /// 0 for a lost match; a win takes 1 star through the decisive points, 2 if the bot got
        /// more than half of MaxMatchPoints, 3 otherwise.
        /// </summary>
        public int GetStarsToBeAwarded()
        {
            if (!bGameOver || !bHumanWonTheMatch)
            {
                return 0;
            }
            if (bDecisiveMatchPoint)
            {
                return 1;
            }
            if (botScore > GameConstants.MaxMatchPoints / 2)
            {
                return 2;
            }
            return 3;
        }

        /// <summary>
        /// 10 for each rally the human won in a won match.
        /// </summary>
        public int GetPointsToBeAwarded()
        {
            return GetStarsToBeAwarded() > 0 ? humanRalliesWon * PointsPerRallyWon : 0;
        }

        /// <summary>
        /// 10 for each rally the human won more than the bot in a won match.
        /// </summary>
        public int GetExtraPointsToBeAwarded()
        {
            return GetStarsToBeAwarded() > 0 ? (humanRalliesWon - botRalliesWon) * ExtraPointsPerRallyAhead : 0;
        }

        /// <summary>
        /// 50 for each star.
        /// </summary>
        public int GetBonusToBeAwarded()
        {
            return GetStarsToBeAwarded() * BonusPerStar;
        }

        /// <summary>
        /// Clears the match for a new one.
        /// </summary>
        public void Reset()
        {
            humanScore = 0;
            botScore = 0;
            humanRalliesWon = 0;
            botRalliesWon = 0;
            bDecisiveMatchPoint = false;
            bHumanWonTheMatch = false;
            bDisplayMatchPoint = false;
            bGameOver = false;
        }
    }
}
