namespace MMO.Client.Unity
{
	/// <summary>
	/// Where a connection goes: the server address ("host:port"), the application name the server
	/// hosts, and the world to enter.
	/// </summary>
	public class NetSettings
	{
		public string ApplicationName { get; set; }
		public string ServerAddress { get; set; }
		public string WorldName { get; set; }
	}
}
