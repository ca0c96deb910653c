// Stand-in for the Unity Ads SDK (not the real service). Initialize makes ads ready; Show prints
// the zone and shows until the viewer closes the ad (Close, from the host or a test), which ends
// isShowing and hands the result to the callback.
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
        private static bool m_initialized;
        private static ShowOptions m_showing;

        public static bool isShowing => m_showing != null;

        public static void Initialize(string appId, bool testMode) => m_initialized = true;

        public static bool IsReady(string zone) => m_initialized && !isShowing;

        public static void Show(string zone, ShowOptions options)
        {
            Console.WriteLine("ad: showing " + (zone ?? "the default zone"));
            m_showing = options;
        }

        /// <summary>The viewer closes the ad.</summary>
        public static void Close(ShowResult result)
        {
            ShowOptions options = m_showing;
            m_showing = null;
            options?.resultCallback?.Invoke(result);
        }

        internal static void Forget()
        {
            m_initialized = false;
            m_showing = null;
        }
    }
}
