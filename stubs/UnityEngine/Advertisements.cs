// Stand-in for Unity Ads (legacy UnityEngine.Advertisements API): no ad service; no ad is ever ready
// unless a test calls SetTestAd.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool testAdReady;
        static ShowResult testAdResult = ShowResult.Failed;

        // For tests only: makes an ad ready (or not) and picks what showing it reports.
        public static void SetTestAd(bool ready, ShowResult result)
        {
            testAdReady = ready;
            testAdResult = result;
        }

        public static bool IsReady() { return testAdReady; }
        public static bool IsReady(string placementId) { return testAdReady; }

        public static void Show() { Show(null, null); }

        // Nothing is shown without a ready ad, and the callback hears Failed.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(testAdReady ? testAdResult : ShowResult.Failed);
        }
    }
}
