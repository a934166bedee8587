/*
 * Runs one game-server connection: Init connects the Photon peer, OnUpdate pumps it, and the peer
 * callbacks move State and dispatch events. EnterToWorld may be called before the connection is up
 * and is then replayed on connect. The event handlers registered in the constructor keep m_items
 * keyed by item id and pass spawns, removals, kills, the local death and the match end to the
 * IGameListener. Operation responses go to the OperationsManager.
 */
using System.Collections.Generic;

using ExitGames.Client.Photon;
using UnityEngine;

using LevelObjects;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;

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
		private readonly OperationsManager m_operations = new OperationsManager(new CreateExplosion(), new TryPickUp(), new MMO.Common.Operations.EnterToWorld());
		private readonly EventDataDb m_events = new EventDataDb();
		/// <summary>
		/// Items the server currently shows this client, by id; subscriptions add them, and
		/// unsubscribe and destroy events remove them.
		/// </summary>
		private readonly Dictionary<string, Item> m_items = new Dictionary<string, Item>();
		private Peer m_peer;
		/// <summary>
		/// Set from the EnterToWorld response; a subscription that arrives before that response is
		/// built as a plain Item, not as the LocalPlayerItem.
		/// </summary>
		private string m_avatarId;
		/// <summary>
		/// Set when EnterToWorld is called in any state but Connected; OnStatusChanged replays the
		/// call on connect.
		/// </summary>
		private bool m_bEnterOnConnect;

		public NetGame(IGameListener listener, NetSettings settings)
		{
			m_listener = listener;
			m_settings = settings;
			m_events.Add<ItemSubscribed>(OnItemSubscribed);
			m_events.Add<ItemUnsubscribed>(data => RemoveItem(data.m_itemId, false));
			m_events.Add<ItemDestroyed>(data => RemoveItem(data.m_itemId, true));
			// Events for ids that are not in m_items are dropped silently.
			m_events.Add<ItemMoved>(data => { Item item = Find(data.m_itemId); if (item != null) item.OnMoved(data); });
			m_events.Add<ItemLookToPoint>(data =>
			{
				Item item = Find(data.m_itemId);
				if (item != null)
				{
					item.OnLookingTo(new Vector3(data.m_fTargetX, data.m_fTargetY, data.m_fTargetZ));
				}
			});
			m_events.Add<ItemChangeState>(data =>
			{
				if (data.m_itemId == m_avatarId && data.m_iNewState == (int)EItemStates.Death)
				{
					m_listener.OnDeathLocalPlayer();
				}
			});
			m_events.Add<ItemProperties>(data => OnPropertiesChanged(data.m_itemId, data.m_properties));
			m_events.Add<ItemPropertiesChanged>(data => OnPropertiesChanged(data.m_itemId, data.m_newValues));
			m_events.Add<GameEnd>(OnGameEnd);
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
				// Photon's Service dispatches queued status changes, responses and events, so this
				// class's peer callbacks run inside this call.
				m_peer.Service();
			}
		}

		/// <summary>Ends the connection (once) and tells the listener.</summary>
		public void SetDisconnected(StatusCode returnCode)
		{
			// State starts as Disconnected, the enum's first value, so a call before Init or a
			// repeated call does nothing.
			if (State == GameState.Disconnected)
			{
				return;
			}
			State = GameState.Disconnected;
			m_peer.Disconnect();
			m_operations.Clear();
			m_listener.OnDisconnect(this, returnCode);
		}

		/// <summary>
		/// The level is loaded: asks to enter the world with the account and the battle's token
		/// (once connected). Refused, the connection ends.
		/// </summary>
		public void EnterToWorld()
		{
			// Any state but Connected defers the request, InWorld included. On the replay from
			// OnStatusChanged, State is Connected, so the flag resets to false and the request
			// goes out.
			m_bEnterOnConnect = State != GameState.Connected;
			if (m_bEnterOnConnect)
			{
				return;
			}
			OperationHandler<MMO.Common.Operations.EnterToWorld.Request, MMO.Common.Operations.EnterToWorld.Response> handler =
				new OperationHandler<MMO.Common.Operations.EnterToWorld.Request, MMO.Common.Operations.EnterToWorld.Response>();
			handler.Request.m_iAccountId = Rc.Instance.AccountId;
			handler.Request.m_iAccountType = Rc.Instance.AccountType;
			handler.Request.m_strToken = Rc.Instance.GameToken;
			handler.Send(m_operations, MMO.Common.Operations.EType.EnterToWorld, (h, ret) =>
			{
				if (ret != EOpRet.SUCCESS)
				{
					// A refused entry ends the whole connection; the avatar id and InWorld are set
					// only on success.
					SetDisconnected(StatusCode.Disconnect);
					return;
				}
				m_avatarId = handler.Response.m_itemId;
				State = GameState.InWorld;
			});
		}

		private Item Find(string id)
		{
			Item item;
			// A null id is replaced before the lookup, because Dictionary throws on a null key.
			m_items.TryGetValue(id ?? "", out item);
			return item;
		}

		// Bullets know their row and caster, drops their type; the avatar is the item the
		// EnterToWorld response named.
		private void OnItemSubscribed(ItemSubscribed data)
		{
			// Without replication data, an empty table still feeds SetProperties, but bullets and
			// drops index their keys directly and throw when those keys are absent.
			Dictionary<byte, object> values = data.m_replication ?? new Dictionary<byte, object>();
			Item item;
			switch ((EItemType)data.m_itemType)
			{
				case EItemType.Bullet:
					Item caster = Find((string)values[(byte)ItemFields.Caster]);
					// The bullet counts as mine only when its caster is a known item of this
					// client; an unknown caster leaves Caster null.
					item = new Items.Bullet(this, data.m_itemId, caster != null && caster.IsMine,
						StaticDb.Instance.bullet[(int)values[(byte)ItemFields.BulletId]], caster);
					break;
				case EItemType.Drop:
					item = new Drop(this, data.m_itemId, (int)values[(byte)ItemFields.DropType]);
					break;
				default:
					// Any other type code becomes a LocalPlayerItem when the id matches
					// m_avatarId, and that constructor fixes Type to Avatar and IsMine to true.
					item = data.m_itemId == m_avatarId ? new LocalPlayerItem(this, data.m_itemId)
						: new Item(this, data.m_itemId, (EItemType)data.m_itemType, false);
					break;
			}
			item.Position = new Vector3(data.m_positionX, data.m_positionY, data.m_positionZ);
			item.Rotation = data.m_rotation;
			item.SetProperties(values);
			m_items[item.Id] = item;
			if (item.IsMine && item.Type == EItemType.Avatar)
			{
				Avatar = (LocalPlayerItem)item;
				// The listener gets the spawn before OnItemAdded for the same item.
				m_listener.OnSpawnLocalPlayer(this, item, "Player_Module", item.Position);
			}
			m_listener.OnItemAdded(this, item);
		}

		private void RemoveItem(string id, bool destroyed)
		{
			Item item = Find(id);
			if (item == null)
			{
				return;
			}
			m_items.Remove(id);
			// True for a destroy event, false for an unsubscribe.
			item.IsDestroyed = destroyed;
			m_listener.OnItemRemoved(this, item);
		}

		// A death carries its killer and target.
		private void OnPropertiesChanged(string id, Dictionary<byte, object> values)
		{
			Item item = Find(id);
			if (item != null)
			{
				item.SetProperties(values);
			}
			object killer;
			// Kill info is reported even when the item is unknown; once the killer key is present,
			// the target key and both AI keys must be present too, or the indexer throws.
			if (values.TryGetValue((byte)ItemFields.Killer, out killer))
			{
				m_listener.ShowKillInfo(this, (string)killer, (string)values[(byte)ItemFields.Target],
					(bool)values[(byte)ItemFields.KillerIsAi], (bool)values[(byte)ItemFields.TargetIsAi]);
			}
		}

		private void OnGameEnd(GameEnd data)
		{
			List<PlayerInfo> players = new List<PlayerInfo>();
			// One row per name in the kills table; names that appear only in the other tables get
			// no row.
			foreach (KeyValuePair<string, int> kills in data.m_arKills ?? new Dictionary<string, int>())
			{
				PlayerInfo info = new PlayerInfo();
				info.m_name = kills.Key;
				info.m_kills = kills.Value;
				// TryGetValue writes the default when a name is missing, so a player with 3 kills
				// and no death entry gets a row with 3 kills and m_deaths at its default.
				data.m_arDeath.TryGetValue(kills.Key, out info.m_deaths);
				data.m_arXp.TryGetValue(kills.Key, out info.m_xp);
				data.m_arAddGolds.TryGetValue(kills.Key, out info.m_golds);
				data.m_arAddMoney.TryGetValue(kills.Key, out info.m_money);
				players.Add(info);
			}
			m_listener.OnGameEnd(data.m_iWinnerTeamId, players);
		}

		#region IPhotonPeerListener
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
				if (m_bEnterOnConnect)
				{
					EnterToWorld();
				}
			}
			else if (statusCode == StatusCode.Disconnect || statusCode == StatusCode.ExceptionOnConnect)
			{
				SetDisconnected(statusCode);
			}
		}

		public void OnEvent(EventData eventData)
		{
			// Dispatch uses the type stored under parameter key 254, not eventData.Code, which
			// appears only in the log.
			if (!m_events.Handle(eventData.Parameters))
			{
				m_listener.LogError(this, "unhandled event " + eventData.Code);
			}
		}
		#endregion
	}
}
