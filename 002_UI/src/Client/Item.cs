using System;
using System.Collections.Generic;

using UnityEngine;

using MMO.Common;
using MMO.Common.NetData;

namespace MMO.Client.Unity
{
	/// <summary>
	/// An object of the game server's world (player, bullet, drop) as this client sees it; its
	/// NetGame keeps it current from the item events.
	/// </summary>
	public class Item
	{
		public Item(NetGame game, string id, EItemType type, bool isMine)
		{
			Game = game;
			Id = id;
			Type = type;
			IsMine = isMine;
		}

		public NetGame Game { get; private set; }
		public string Id { get; private set; }
		public EItemType Type { get; private set; }
		public bool IsMine { get; private set; }

		public bool IsAi { get; internal set; }
		public bool IsDestroyed { get; internal set; }
		public int Team { get; internal set; }
		public Vector3 Position { get; internal set; }
		/// <summary>Radians around the vertical axis.</summary>
		public float Rotation { get; internal set; }

		/// <summary>Whatever the game attaches (its scene object).</summary>
		public object UserData { get; set; }

		public event Action<Item, ItemMoved> Moved;
		public event Action<Item, Vector3> LookingTo;

		internal void SetProperties(Dictionary<byte, object> values)
		{
			object value;
			if (values.TryGetValue((byte)ItemFields.Team, out value))
			{
				Team = (int)value;
			}
			if (values.TryGetValue((byte)ItemFields.Ai, out value))
			{
				IsAi = (bool)value;
			}
		}

		// The server's positions are on the ground plane: its x and y are the world's x and z.
		internal void OnMoved(ItemMoved moved)
		{
			Position = new Vector3(moved.m_fSvPosX, Position.y, moved.m_fSvPosY);
			if (Moved != null)
			{
				Moved(this, moved);
			}
		}

		internal void OnLookingTo(Vector3 point)
		{
			if (LookingTo != null)
			{
				LookingTo(this, point);
			}
		}
	}
}
