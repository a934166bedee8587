using System;

using ExitGames.Client.Photon;

using LevelObjects;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.Operations;

namespace MMO.Client.Unity
{
	/// <summary>
	/// The connection to a game server for one battle: enters the world, keeps the items the
	/// server shows this client, and tells the listener what happens.
	/// </summary>
	public class NetGame : IPhotonPeerListener
	{
		private readonly IGameListener m_listener;
		private readonly NetSettings m_settings;
		private readonly OperationsManager m_operations = new OperationsManager(new CreateExplosion(), new TryPickUp());
		private readonly EventDataDb m_events = new EventDataDb();
		private Peer m_peer;

		public NetGame(IGameListener listener, NetSettings settings)
		{
			m_listener = listener;
			m_settings = settings;
		}

		public GameState State { get; private set; }

		/// <summary>Makes and pools the scene objects of the items.</summary>
		public Factory PoolObjectsFactory { get; set; }

		/// <summary>The local player's item; null until spawned.</summary>
		public LocalPlayerItem Avatar { get; private set; }

		internal OperationsManager Operations
		{
			get { return m_operations; }
		}

		/// <summary>Starts connecting to the settings' server; false when that cannot start.</summary>
		public bool Init(Peer peer)
		{
			m_peer = peer;
			m_operations.Peer = peer;
			if (!peer.Connect(m_settings.ServerAddress, m_settings.ApplicationName))
			{
				return false;
			}
			State = GameState.Connecting;
			return true;
		}

		/// <summary>Delivers what has arrived: status changes, responses, events.</summary>
		public void OnUpdate()
		{
			if (m_peer != null)
			{
				m_peer.Service();
			}
		}

		/// <summary>Ends the connection (once) and tells the listener.</summary>
		public void SetDisconnected(StatusCode returnCode)
		{
			if (State == GameState.Disconnected)
			{
				return;
			}
			State = GameState.Disconnected;
			m_peer.Disconnect();
			m_operations.Clear();
			m_listener.OnDisconnect(this, returnCode);
		}

		/// <summary>The level is loaded: asks to enter the world with the account.</summary>
		public void EnterToWorld()
		{
			throw new NotImplementedException();
		}

		#region IPhotonPeerListener
		public void DebugReturn(DebugLevel level, string message)
		{
			if (m_listener.IsDebugLogEnabled)
			{
				m_listener.LogDebug(this, message);
			}
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			MMO.Common.Operations.EType type = (MMO.Common.Operations.EType)operationResponse.OperationCode;
			if (!m_operations.OnOperationResponsed(type, operationResponse.Parameters, (ReturnCode)operationResponse.ReturnCode))
			{
				m_listener.LogError(this, "unexpected response " + type);
			}
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			if (statusCode == StatusCode.Connect)
			{
				State = GameState.Connected;
				m_listener.OnConnect(this);
			}
			else if (statusCode == StatusCode.Disconnect || statusCode == StatusCode.ExceptionOnConnect)
			{
				SetDisconnected(statusCode);
			}
		}

		public void OnEvent(EventData eventData)
		{
			if (!m_events.Handle(eventData.Parameters))
			{
				m_listener.LogError(this, "unhandled event " + eventData.Code);
			}
		}
		#endregion
	}
}
