// Stand-in for the Photon client SDK (Photon3Unity3D.dll, ExitGames.Client.Photon): the peer, its listener
// and message types, over an in-process transport (see InProcessServer.cs); nothing goes over a socket.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Udp = 0
	}

	public enum StatusCode
	{
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025
	}

	public enum PeerStateValue : byte
	{
		Disconnected = 0,
		Connecting = 1,
		Connected = 3,
		Disconnecting = 4
	}

	public interface IPhotonPeerListener
	{
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class OperationRequest
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters;
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public Dictionary<byte, object> Parameters;

		internal static Dictionary<byte, object> Copy(Dictionary<byte, object> parameters)
		{
			return parameters == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(parameters);
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters;
	}

	/// <summary>Client peer. Status changes, responses and events are queued and handed to the listener
	/// only inside Service(), on the caller's thread.</summary>
	public class PhotonPeer
	{
		private readonly Queue<Action> m_incoming = new Queue<Action>();
		private ServerConnection m_connection;

		public IPhotonPeerListener Listener { get; protected set; }
		public PeerStateValue PeerState { get; private set; }

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			Listener = listener;
		}

		/// <summary>Starts connecting; the outcome (Connect or ExceptionOnConnect) arrives in Service().</summary>
		public bool Connect(string serverAddress, string applicationName)
		{
			if (PeerState != PeerStateValue.Disconnected) { return false; }
			PeerState = PeerStateValue.Connecting;
			InProcessServer server = InProcessServer.Find(serverAddress);
			if (server == null)
			{
				Enqueue(() => { PeerState = PeerStateValue.Disconnected; Listener.OnStatusChanged(StatusCode.ExceptionOnConnect); });
				return true;
			}
			ServerConnection connection = new ServerConnection(server, this);
			m_connection = connection;
			Enqueue(() => { if (m_connection == connection) { PeerState = PeerStateValue.Connected; } Listener.OnStatusChanged(StatusCode.Connect); });
			server.Accept(connection);
			return true;
		}

		/// <summary>Delivers what was queued before this call.</summary>
		public void Service()
		{
			int count;
			lock (m_incoming) { count = m_incoming.Count; }
			for (int i = 0; i < count; i++)
			{
				Action delivery;
				lock (m_incoming)
				{
					if (m_incoming.Count == 0) { return; }
					delivery = m_incoming.Dequeue();
				}
				delivery();
			}
		}

		public void Disconnect()
		{
			ServerConnection connection = m_connection;
			if (connection == null) { return; }
			lock (m_incoming) { m_incoming.Clear(); }
			PeerState = PeerStateValue.Disconnecting;
			connection.Close();
		}

		/// <summary>Sends a request; it reaches the server at once, its response comes in a later Service().</summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			ServerConnection connection = m_connection;
			if (PeerState != PeerStateValue.Connected || connection == null) { return false; }
			OperationRequest request = new OperationRequest();
			request.OperationCode = customOpCode;
			request.Parameters = OperationResponse.Copy(customOpParameters);
			return connection.Receive(request);
		}

		internal void Enqueue(Action delivery)
		{
			lock (m_incoming) { m_incoming.Enqueue(delivery); }
		}

		/// <summary>Called once the connection is closed by either side.</summary>
		internal void OnClosed(ServerConnection connection)
		{
			Enqueue(() =>
			{
				if (m_connection != connection) { return; }
				m_connection = null;
				PeerState = PeerStateValue.Disconnected;
				Listener.OnStatusChanged(StatusCode.Disconnect);
			});
		}
	}
}
