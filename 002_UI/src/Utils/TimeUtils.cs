namespace Utils
{
	public static class TimeUtils
	{
		/// <summary>
		/// Seconds as "hh:mm:ss", e.g. 3725 -> "01:02:05"; below zero shows "00:00:00".
		/// </summary>
		public static string Time2Str(int seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
	}
}
