namespace AssemblyCSharp
{
    /// <summary>
    /// Counts the rewarded videos watched to the end on the selection screens in this run of the
    /// game; after MaxNormalVideoAdRewardsPerSession of them no more are offered. The callers pay
    /// the reward themselves.
    /// </summary>
    public sealed class NormalRewardVideoAdController
    {
        private static NormalRewardVideoAdController instance;
        public static NormalRewardVideoAdController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NormalRewardVideoAdController();
                }
                return instance;
            }
        }

        private int rewardsCompleted = 0;

        private NormalRewardVideoAdController()
        {
        }

        public bool HasMoreAdsToShow()
        {
            return rewardsCompleted < GameConstants.MaxNormalVideoAdRewardsPerSession;
        }

        public void NormalVideoRewardCompleted()
        {
            rewardsCompleted++;
        }
    }
}
