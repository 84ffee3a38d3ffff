using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;

namespace SquashAICommon
{
    /// <summary>
    /// Learns, from the sequence of points where the human intercepts the ball, which part of the court the human plays
    /// from after which, and anticipates the next one. The court is cut into four regions by the half-court line and the
    /// short line; the count of each region-to-region step is kept (a two-gram) together with the mean point of each region.
    /// </summary>
    public class SequentialPredictionController
    {
        private static SequentialPredictionController instance;

        /// <summary>
        /// Created on first use; it then listens to InterceptionPoint_ForHuman_Calculated until Reset.
        /// </summary>
        public static SequentialPredictionController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SequentialPredictionController();
                }
                return instance;
            }
        }

        private const int Regions = 4;

        private int[,] followCounts = new int[Regions, Regions];   // [region, region that followed it]
        private Vector2[] pointSums = new Vector2[Regions];
        private int[] pointCounts = new int[Regions];
        private int lastRegion = -1;

        private SequentialPredictionController()
        {
            EventRouter.Instance.AddListener<InterceptionPoint_ForHuman_Calculated>(onInterceptionPointForHuman);
        }

        /// <summary>
        /// The mean point of the region that has most often followed the human's latest one (the first such region on a
        /// tie), as court (x, z). Vector2.zero until that region has been followed at least once.
        /// </summary>
        public Vector2 GetAnticipatedInterceptionPoint()
        {
            if (lastRegion < 0)
                return Vector2.zero;

            int next = -1;
            for (int region = 0; region < Regions; region++)
            {
                if (followCounts[lastRegion, region] > 0 && (next < 0 || followCounts[lastRegion, region] > followCounts[lastRegion, next]))
                    next = region;
            }
            if (next < 0)
                return Vector2.zero;

            return pointSums[next] / pointCounts[next];
        }

        /// <summary>
        /// Forgets everything and stops listening; the next use of Instance starts afresh.
        /// </summary>
        public void Reset()
        {
            EventRouter.Instance.RemoveListener<InterceptionPoint_ForHuman_Calculated>(onInterceptionPointForHuman);
            instance = null;
        }

        private void onInterceptionPointForHuman(InterceptionPoint_ForHuman_Calculated evt)
        {
            Vector2 point = evt.interceptionPoint;
            // 0: left front, 1: right front, 2: left back, 3: right back
            int region = (point.x < GameConstants.CourtCenterX ? 0 : 1) + (point.y < GameConstants.CourtCenterZ ? 2 : 0);

            if (lastRegion >= 0)
                followCounts[lastRegion, region]++;
            pointSums[region] += point;
            pointCounts[region]++;
            lastRegion = region;
        }
    }
}
