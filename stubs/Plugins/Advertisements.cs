// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; every placement is ready at once
// and a Show logs the placement and reports the view as watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement: shown placement " + placementId);
			if (showOptions != null && showOptions.resultCallback != null) { showOptions.resultCallback(ShowResult.Finished); }
		}
	}
}
