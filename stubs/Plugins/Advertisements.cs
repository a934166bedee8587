// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are not supported, nothing is ever ready and a
// Show reports ShowResult.Failed.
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
		public static bool isSupported { get { return false; } }

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement: ads not supported, placement " + placementId);
			if (showOptions != null && showOptions.resultCallback != null) { showOptions.resultCallback(ShowResult.Failed); }
		}
	}
}
