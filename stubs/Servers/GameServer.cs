// Stand-in for the game server that hosts a battle (not a rebuilt server): lets in the accounts the
// reception gave a token, shows every client all items of its world, answers explosions and pick-ups,
// and ends the game when told to. One AI player is there from the start.
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;

using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace Servers
{
	public class GameServer : InProcessServer
	{
		/// <summary>A player, bullet or drop of the world.</summary>
		public class Unit
		{
			public string m_id;
			public EItemType m_type;
			public string m_name;
			public bool m_ai;
			public int m_team;
			public int m_hp;
			public float[] m_pos;
			public Unit m_caster;
			public int m_kills;
			public int m_deaths;
			public Dictionary<byte, object> m_replication = new Dictionary<byte, object>();
		}

		// token -> account id and name, as the reception handed them out
		private static readonly Dictionary<string, KeyValuePair<int, string>> s_tokens = new Dictionary<string, KeyValuePair<int, string>>();

		private readonly List<Unit> m_units = new List<Unit>();
		private int m_lastId;

		public int HpMax = 100;
		public int Damage = 100;
		public float HitRadius = 3.0f;

		/// <param name="botName">the AI player's name (a text key, as AI names are)</param>
		public GameServer(string botName)
		{
			Bot = AddPlayer(botName, true, 2, new float[] { 0, 0, 10 });
		}

		public Unit Bot { get; private set; }

		public IEnumerable<Unit> Units
		{
			get { lock (m_units) { return m_units.ToArray(); } }
		}

		/// <summary>Lets the account in with this token (the reception calls it when it sends Rc2Cl_JoinGame).</summary>
		public static void AddToken(string token, int accountId, string name)
		{
			lock (s_tokens) { s_tokens[token] = new KeyValuePair<int, string>(accountId, name); }
		}

		public Unit AddPlayer(string name, bool ai, int team, float[] pos)
		{
			return Add(NewPlayer(name, ai, team, pos));
		}

		private Unit NewPlayer(string name, bool ai, int team, float[] pos)
		{
			Unit unit = New(ai ? EItemType.Npc : EItemType.Avatar, pos);
			unit.m_name = name;
			unit.m_ai = ai;
			unit.m_team = team;
			unit.m_hp = HpMax;
			unit.m_replication[(byte)ItemFields.Name] = name;
			unit.m_replication[(byte)ItemFields.Ai] = ai;
			unit.m_replication[(byte)ItemFields.Team] = team;
			unit.m_replication[(byte)ItemFields.Hp] = HpMax;
			return unit;
		}

		/// <summary>caster fires a bullet of the bullet table's row bulletId.</summary>
		public Unit Shoot(Unit caster, int bulletId)
		{
			Unit bullet = New(EItemType.Bullet, caster.m_pos);
			bullet.m_caster = caster;
			bullet.m_team = caster.m_team;
			bullet.m_replication[(byte)ItemFields.BulletId] = bulletId;
			bullet.m_replication[(byte)ItemFields.Caster] = caster.m_id;
			bullet.m_replication[(byte)ItemFields.Team] = caster.m_team;
			return Add(bullet);
		}

		public Unit AddDrop(int dropType, float[] pos)
		{
			Unit drop = New(EItemType.Drop, pos);
			drop.m_replication[(byte)ItemFields.DropType] = dropType;
			return Add(drop);
		}

		/// <summary>The item leaves the world: unsubscribed (destroyed: ItemDestroyed) everywhere.</summary>
		public void Remove(Unit unit, bool destroyed)
		{
			lock (m_units) { m_units.Remove(unit); }
			Broadcast(destroyed ? (Data)new ItemDestroyed(unit.m_id, (byte)unit.m_type) : new ItemUnsubscribed(0, unit.m_id, (byte)unit.m_type));
		}

		/// <summary>Ends the game: every client gets each player's result (by name).</summary>
		public void EndGame(int winnerTeam)
		{
			GameEnd end = new GameEnd(winnerTeam, new Dictionary<string, int>(), new Dictionary<string, int>(),
				new Dictionary<string, int>(), new Dictionary<string, int>(), new Dictionary<string, int>());
			foreach (Unit unit in Units)
			{
				if (unit.m_name != null)
				{
					end.m_arAddGolds[unit.m_name] = unit.m_team == winnerTeam ? 1 : 0;
					end.m_arAddMoney[unit.m_name] = 10 * unit.m_kills + (unit.m_team == winnerTeam ? 50 : 10);
					end.m_arKills[unit.m_name] = unit.m_kills;
					end.m_arDeath[unit.m_name] = unit.m_deaths;
					end.m_arXp[unit.m_name] = 10 * unit.m_kills;
				}
			}
			Broadcast(end);
		}

		protected override void OnConnect(ServerConnection connection)
		{
		}

		protected override void OnDisconnect(ServerConnection connection)
		{
			Unit avatar = connection.UserData as Unit;
			if (avatar != null)
			{
				Remove(avatar, false);
			}
		}

		protected override void OnOperationRequest(ServerConnection connection, OperationRequest request)
		{
			switch ((EType)request.OperationCode)
			{
				case EType.EnterToWorld:
					EnterToWorld.Request enter = Read<EnterToWorld.Request>(request);
					KeyValuePair<int, string> account;
					bool known;
					lock (s_tokens) { known = s_tokens.TryGetValue(enter.m_strToken ?? "", out account); }
					if (!known || account.Key != enter.m_iAccountId || connection.UserData != null)
					{
						Answer(connection, request, ReturnCode.ItemAccessDenied, null);
						return;
					}
					Unit avatar = NewPlayer(account.Value, false, 1, new float[] { 0, 0, -10 });
					EnterToWorld.Response entered = new EnterToWorld.Response();
					entered.m_itemId = avatar.m_id;
					entered.m_fPositionZ = avatar.m_pos[2];
					Answer(connection, request, ReturnCode.Ok, entered);
					foreach (Unit unit in Units)
					{
						Send(connection, Subscribed(unit));
					}
					connection.UserData = avatar;
					Add(avatar);
					break;
				case EType.CreateExplosion:
					CreateExplosion.Request explosion = Read<CreateExplosion.Request>(request);
					Unit bullet = Find(explosion.m_bulletItemId, EItemType.Bullet);
					if (bullet != null)
					{
						Remove(bullet, true);
						// A safe explosion (a disarmed mine) only removes the bullet.
						Unit target = explosion.m_bSafely ? null : Hit(bullet, explosion.m_fPosX, explosion.m_fPosZ);
						if (target != null)
						{
							Hurt(bullet.m_caster, target);
						}
					}
					CreateExplosion.Response exploded = new CreateExplosion.Response();
					exploded.m_bSuccess = bullet != null;
					exploded.m_itemId = explosion.m_bulletItemId;
					Answer(connection, request, ReturnCode.Ok, exploded);
					break;
				case EType.TryPickUp:
					Unit drop = Find(Read<TryPickUp.Request>(request).m_pickupItemId, EItemType.Drop);
					if (drop != null)
					{
						Remove(drop, true);
					}
					TryPickUp.Response picked = new TryPickUp.Response();
					picked.m_bSuccess = drop != null;
					Answer(connection, request, ReturnCode.Ok, picked);
					break;
				default:
					Answer(connection, request, ReturnCode.OperationNotSupported, null);
					break;
			}
		}

		// The nearest player of another team within HitRadius of (x, z).
		private Unit Hit(Unit bullet, float x, float z)
		{
			Unit hit = null;
			float best = HitRadius * HitRadius;
			foreach (Unit unit in Units)
			{
				float dx = unit.m_pos[0] - x, dz = unit.m_pos[2] - z;
				if (unit.m_name != null && unit.m_team != bullet.m_team && dx * dx + dz * dz <= best)
				{
					best = dx * dx + dz * dz;
					hit = unit;
				}
			}
			return hit;
		}

		// Damages target; at zero hp it dies (killer and target told to all) and respawns at once.
		private void Hurt(Unit killer, Unit target)
		{
			target.m_hp = Math.Max(0, target.m_hp - Damage);
			Dictionary<byte, object> values = new Dictionary<byte, object>();
			values[(byte)ItemFields.Hp] = target.m_hp;
			if (target.m_hp == 0)
			{
				killer.m_kills++;
				target.m_deaths++;
				values[(byte)ItemFields.IsDead] = true;
				values[(byte)ItemFields.Killer] = killer.m_name;
				values[(byte)ItemFields.Target] = target.m_name;
				values[(byte)ItemFields.KillerIsAi] = killer.m_ai;
				values[(byte)ItemFields.TargetIsAi] = target.m_ai;
				Broadcast(new ItemChangeState(target.m_id, (byte)target.m_type, (int)EItemStates.Death, (int)EItemStates.Idle));
				Broadcast(new ItemPropertiesChanged((byte)target.m_type, target.m_id, 0, values));
				target.m_hp = HpMax;
				values = new Dictionary<byte, object>();
				values[(byte)ItemFields.Hp] = HpMax;
				values[(byte)ItemFields.IsDead] = false;
				Broadcast(new ItemChangeState(target.m_id, (byte)target.m_type, (int)EItemStates.Idle, (int)EItemStates.Death));
			}
			Broadcast(new ItemPropertiesChanged((byte)target.m_type, target.m_id, 0, values));
		}

		private Unit New(EItemType type, float[] pos)
		{
			Unit unit = new Unit();
			unit.m_id = (type == EItemType.Avatar ? "p" : type.ToString().ToLower()) + (++m_lastId);
			unit.m_type = type;
			unit.m_pos = (float[])pos.Clone();
			return unit;
		}

		private Unit Add(Unit unit)
		{
			lock (m_units) { m_units.Add(unit); }
			Broadcast(Subscribed(unit));
			return unit;
		}

		private Unit Find(string id, EItemType type)
		{
			foreach (Unit unit in Units)
			{
				if (unit.m_id == id && unit.m_type == type)
				{
					return unit;
				}
			}
			return null;
		}

		private static ItemSubscribed Subscribed(Unit unit)
		{
			return new ItemSubscribed(unit.m_id, 0, (byte)unit.m_type, unit.m_pos, 0.0f, 0, null, unit.m_replication);
		}

		private void Broadcast(Data data)
		{
			foreach (ServerConnection connection in Connections)
			{
				if (connection.UserData != null)
				{
					Send(connection, data);
				}
			}
		}

		private static void Send(ServerConnection connection, Data data)
		{
			EventData eventData = new EventData();
			eventData.Code = data.EventDataId;
			eventData.Parameters = data.To();
			connection.SendEvent(eventData);
		}

		private static T Read<T>(OperationRequest request) where T : OperationData, new()
		{
			T data = new T();
			data.From(request.Parameters);
			return data;
		}

		private static void Answer(ServerConnection connection, OperationRequest request, ReturnCode code, OperationData data)
		{
			OperationResponse response = new OperationResponse();
			response.OperationCode = request.OperationCode;
			response.ReturnCode = (short)code;
			response.Parameters = data != null ? data.To() : new Dictionary<byte, object>();
			connection.SendResponse(response);
		}
	}
}
