// Stand-in for Unity's CrashReporting plug-in (UnityEngine.CrashLog): Init only logs.
namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string projectId, string version, string userId)
		{
			Debug.Log("CrashReporting: Init " + projectId + " " + version);
		}
	}
}
