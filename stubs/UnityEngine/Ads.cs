// Stand-in for the Unity Ads service (UnityEngine.Advertisements). There is no ad network here, so
// no ad is ever shown: Initialize does nothing, and Show reports a failure to the listeners at once
// (OnUnityAdsDidError, then OnUnityAdsDidFinish with ShowResult.Failed); it never reports Finished.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        private static readonly List<IUnityAdsListener> s_Listeners = new List<IUnityAdsListener>();

        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static void AddListener(IUnityAdsListener listener) => s_Listeners.Add(listener);

        public static void RemoveListener(IUnityAdsListener listener) => s_Listeners.Remove(listener);

        public static void Show(string placementId)
        {
            foreach (IUnityAdsListener listener in s_Listeners.ToArray())
            {
                listener.OnUnityAdsDidError("No ad network: nothing to show for " + placementId);
                listener.OnUnityAdsDidFinish(placementId, ShowResult.Failed);
            }
        }

        internal static void Reset() => s_Listeners.Clear();
    }
}
