// Stand-in for the Google Analytics client plug-in (GoogleAnalytics.Client): hits are written to the log.
namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action, string label)
		{
			UnityEngine.Debug.Log("GoogleAnalytics event: " + category + " / " + action + " / " + label);
		}
	}
}
