using ExitGames.Client.Photon;

namespace MMO.Client.Unity
{
	/// <summary>
	/// The transport of one connection (reseption or game server); the listener gets its status
	/// changes, responses and events inside Service().
	/// </summary>
	public class Peer : PhotonPeer
	{
		/// <param name="isReseption">true for the reseption connection, false for a game server;
		/// both are served alike.</param>
		public Peer(IPhotonPeerListener listener, ConnectionProtocol protocolType, bool isReseption)
			: base(listener, protocolType)
		{
		}
	}
}
