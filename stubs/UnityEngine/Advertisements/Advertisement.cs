// Stand-in for Unity Ads (UnityEngine.Advertisements, the ad service): no ad is ready unless a test makes one ready; a shown ad reports its result a frame later, as a watched ad would.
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
        static bool ready;

        public static void SetReadyForTest(bool isReady) { ready = isReady; }

        /// <summary>
        /// Ignores placementId, unlike Unity Ads, which answers per placement.
        /// </summary>
        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            GameObject player = new GameObject("UnityAdsPlayer");
            Object.DontDestroyOnLoad(player);
            AdPlayer ad = player.AddComponent<AdPlayer>();
            ad.result = ready ? ShowResult.Finished : ShowResult.Failed;
            ad.resultCallback = showOptions.resultCallback;
        }

        internal class AdPlayer : MonoBehaviour
        {
            internal ShowResult result;
            internal Action<ShowResult> resultCallback;

            void Update()
            {
                Destroy(gameObject);
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            }
        }
    }
}
