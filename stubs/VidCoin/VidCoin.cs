// Stand-in for the VidCoin ad plug-in: it has no video, ever, so no campaign or view is reported to
// the handlers the game registers.
using System;
using System.Collections.Generic;

public static class VidCoin
{
	public enum VCStatusCode { SUCCESS, USR_CANCELLED, NOT_VALIDATED, DENIED }

	public static readonly List<Action<Dictionary<string, object>>> OnDidValidateView = new List<Action<Dictionary<string, object>>>();
	public static readonly List<Action<Dictionary<string, object>>> OnViewDidDisappear = new List<Action<Dictionary<string, object>>>();
	public static readonly List<Action> OnCampaignsUpdate = new List<Action>();

	public static bool VideoIsAvailableForPlacement(string placementCode) { return false; }

	public static void PlayAdForPlacementCode(string placementCode)
	{
		Console.WriteLine("[VidCoin] No video available for placement " + placementCode);
	}
}
