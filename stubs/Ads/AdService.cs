// Stands in for the rewarded-video ad network SDK. There is no ad network here: no ad is ever
// ready, and a request to show one answers not watched.
using System;

namespace Ads
{
    public static class AdService
    {
        /// <summary>Whether a rewarded video is loaded and ready to show: never.</summary>
        public static bool IsVideoReady()
        {
            return false;
        }

        /// <summary>Shows a rewarded video; the answer (watched to the end or not) is always false.</summary>
        public static void ShowVideo(Action<bool> onResult)
        {
            Console.WriteLine("[Ads] show video: no ad ready");
            if (onResult != null)
            {
                onResult(false);
            }
        }
    }
}
