using ExitGames.Client.Photon;

namespace MMO.Client.Unity.Reseption
{
	/// <summary>
	/// What an Rc tells its owner about the reseption connection and the login.
	/// </summary>
	public interface IRcListener
	{
		void OnConnect();
		void OnDisconnect(StatusCode returnCode);
		void OnLogining(int iAccountId, string strToken);
	}
}
