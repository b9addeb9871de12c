// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and a shown ad ends
// Finished on a later frame through the options' resultCallback.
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
		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[UnityAds] Showing " + placementId);
			Later.Run(() => { if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished); });
		}
	}
}
