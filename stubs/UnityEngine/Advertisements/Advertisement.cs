// Stand-in for the Unity Ads API (UnityEngine.Advertisements): written for this project; not the
// plug-in's code. No network and no ad: after Initialize every placement is ready, and Show reports
// the ad at once through ShowOptions.resultCallback, as watched (ShowResult.Finished) unless a test
// sets Advertisement.NextResult. Before Initialize, or while a test sets NoFill (no ad to load),
// nothing is ready and Show reports Failed.
// Test hooks: NextResult, NoFill, ShowCount (ads shown since Reset), LastPlacementId, Reset().
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static ShowResult NextResult = ShowResult.Finished;
        public static bool NoFill;
        public static int ShowCount;
        public static string LastPlacementId;

        public static string gameId { get; private set; }

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
            initialized = true;
        }

        public static bool IsReady(string placementId) { return initialized && !NoFill; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (initialized && !NoFill)
            {
                ShowCount++;
                LastPlacementId = placementId;
                result = NextResult;
            }
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }

        public static void Reset()
        {
            initialized = false;
            gameId = null;
            NextResult = ShowResult.Finished;
            NoFill = false;
            ShowCount = 0;
            LastPlacementId = null;
        }
    }
}
