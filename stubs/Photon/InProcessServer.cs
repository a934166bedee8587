// Stand-in hosting for game-server stand-ins on the in-process Photon transport (not a Photon API):
// a server listens on an address string, PhotonPeer.Connect finds it in a static registry.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public abstract class InProcessServer
	{
		private static readonly Dictionary<string, InProcessServer> s_servers = new Dictionary<string, InProcessServer>();

		private readonly List<ServerConnection> m_connections = new List<ServerConnection>();
		private string m_address;

		/// <summary>A snapshot of the open connections.</summary>
		public IEnumerable<ServerConnection> Connections
		{
			get { lock (m_connections) { return m_connections.ToArray(); } }
		}

		/// <summary>Starts listening on an address like "127.0.0.1:5055".</summary>
		public void Listen(string address)
		{
			lock (s_servers)
			{
				if (m_address != null) { throw new InvalidOperationException("Already listening on " + m_address); }
				if (s_servers.ContainsKey(address)) { throw new InvalidOperationException("Address in use: " + address); }
				s_servers.Add(address, this);
				m_address = address;
			}
		}

		/// <summary>Stops listening and disconnects every client.</summary>
		public void Stop()
		{
			lock (s_servers)
			{
				if (m_address != null) { s_servers.Remove(m_address); }
				m_address = null;
			}
			foreach (ServerConnection connection in Connections) { connection.Disconnect(); }
		}

		protected abstract void OnConnect(ServerConnection connection);
		protected abstract void OnOperationRequest(ServerConnection connection, OperationRequest request);
		protected virtual void OnDisconnect(ServerConnection connection) {}

		internal static InProcessServer Find(string address)
		{
			lock (s_servers)
			{
				InProcessServer server;
				return address != null && s_servers.TryGetValue(address, out server) ? server : null;
			}
		}

		internal void Accept(ServerConnection connection)
		{
			lock (m_connections) { m_connections.Add(connection); }
			OnConnect(connection);
		}

		internal void Handle(ServerConnection connection, OperationRequest request)
		{
			OnOperationRequest(connection, request);
		}

		internal void Remove(ServerConnection connection)
		{
			lock (m_connections) { m_connections.Remove(connection); }
			OnDisconnect(connection);
		}
	}

	/// <summary>The server's end of one client peer.</summary>
	public class ServerConnection
	{
		private readonly InProcessServer m_server;
		private readonly PhotonPeer m_peer;
		private bool m_closed;

		public object UserData { get; set; }

		internal ServerConnection(InProcessServer server, PhotonPeer peer)
		{
			m_server = server;
			m_peer = peer;
		}

		/// <summary>Queues a response for the client's next Service().</summary>
		public void SendResponse(OperationResponse response)
		{
			if (m_closed) { return; }
			OperationResponse copy = new OperationResponse();
			copy.OperationCode = response.OperationCode;
			copy.ReturnCode = response.ReturnCode;
			copy.Parameters = OperationResponse.Copy(response.Parameters);
			m_peer.Enqueue(() => m_peer.Listener.OnOperationResponse(copy));
		}

		/// <summary>Queues an event for the client's next Service().</summary>
		public void SendEvent(EventData eventData)
		{
			if (m_closed) { return; }
			EventData copy = new EventData();
			copy.Code = eventData.Code;
			copy.Parameters = OperationResponse.Copy(eventData.Parameters);
			m_peer.Enqueue(() => m_peer.Listener.OnEvent(copy));
		}

		/// <summary>Closes the connection from the server's side; the client gets StatusCode.Disconnect.</summary>
		public void Disconnect()
		{
			Close();
		}

		internal bool Receive(OperationRequest request)
		{
			if (m_closed) { return false; }
			m_server.Handle(this, request);
			return true;
		}

		internal void Close()
		{
			lock (this)
			{
				if (m_closed) { return; }
				m_closed = true;
			}
			m_server.Remove(this);
			m_peer.OnClosed(this);
		}
	}
}
