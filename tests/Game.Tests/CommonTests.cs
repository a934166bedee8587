/*
 * Tests the shared wire library. Event and operation data objects are turned into byte-keyed
 * dictionaries with To and read back with From or Data.ReadData, which picks a handler by the type
 * stored under key 254. Also tests the IoC container's registration rules, the Vec3 math type and
 * the SafeCastList extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MMO.Common.Extensions;
using MMO.Common.Mathv;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Xunit;

namespace Game.Tests
{
	// The shared wire library.
	public class CommonTests
	{
		private class EventDb : IEventDataDb
		{
			public readonly List<ItemMoved> m_received = new List<ItemMoved>();

			public IEventHandler Instance(EDataType type)
			{
				return type == EDataType.ItemMoved ? new MMO.Common.NetData.EventHandler<ItemMoved>(d => m_received.Add(d)) : null;
			}
		}

		private class Container : MMO.Common.IoC.Container
		{
			protected override void Config()
			{
			}
		}

		[Fact]
		public void EventAndRequestTravelThroughTheirDictionaries()
		{
			var db = new EventDb();
			// ReadData finds the event type under key 254 of the dictionary, asks the db for its
			// handler, and Exec passes the rebuilt ItemMoved to the handler's lambda, which stores
			// it in m_received.
			var handler = MMO.Common.NetData.Data.ReadData(db, new ItemMoved(2, "tank-1", 1.5f, -2f, 0.5f, 0f, true).To());
			Assert.True(handler.Exec());
			Assert.Equal("tank-1", db.m_received[0].m_itemId);
			Assert.Equal(-2f, db.m_received[0].m_fSvPosY);
			Assert.True(db.m_received[0].m_bMove);

			var request = new Login.Request { m_guid = "g", m_strLogin = "bob", m_version = 7, m_loginFrom = (byte)Login.ELoginFrom.PASSWORD };
			var copy = new Login.Request();
			copy.From(request.To());
			Assert.Equal("bob", copy.m_strLogin);
			Assert.Equal(7, copy.m_version);
			Assert.Equal(request.m_loginFrom, copy.m_loginFrom);
			// m_protocol is never set on request, so this holds only if To or the request itself
			// supplies PROTOCOL_ID.
			Assert.Equal(Login.PROTOCOL_ID, copy.m_protocol);
		}

		[Fact]
		public void DataKeysFollowFieldOrderAndMapHashtables()
		{
			var data = new ItemMoved(1, "a", 3f, 4f, 0f, 0f, false).To();
			// Keys follow field order: the id "a" comes back under 0, the byte 1 under 1 and 3f
			// under 2, and the type tag sits apart under 254.
			Assert.Equal("a", data[0]);
			Assert.Equal((byte)1, data[1]);
			Assert.Equal(3f, data[2]);
			Assert.Equal(EDataType.ItemMoved, data[254]);

			var wire = new Rc2Sv_AddPlayer().To();
			// Key 9 is swapped for a Dictionary<object, object>, so From has to turn it into the
			// Hashtable that m_equipment holds.
			wire[9] = new Dictionary<object, object> { { "gun", 3 } };
			var player = new Rc2Sv_AddPlayer();
			player.From(wire);
			Assert.IsType<Hashtable>(player.m_equipment);
			Assert.Equal(3, player.m_equipment["gun"]);
		}

		[Fact]
		public void ReadDataNeedsTheTypeKey()
		{
			var data = new ItemMoved().To();
			data.Remove(254);
			Assert.Null(MMO.Common.NetData.Data.ReadData(new EventDb(), data));
		}

		[Fact]
		public void OperationDataUsesFieldOrderAndKeepsMissingFields()
		{
			var response = new Cl2Rc_TryChangeName.Response { m_iErrorCode = 2, m_money = 40 };
			var wire = response.To();
			// Two fields give exactly keys 0 and 1, in declaration order.
			Assert.Equal(2, wire.Count);
			Assert.Equal((byte)2, wire[0]);
			Assert.Equal(40, wire[1]);

			var partial = new Cl2Rc_TryChangeName.Response { m_money = 9 };
			// Only key 0 is given, so m_money keeps the 9 it had before From ran.
			partial.From(new Dictionary<byte, object> { { 0, (byte)1 } });
			Assert.Equal(1, partial.m_iErrorCode);
			Assert.Equal(9, partial.m_money);
		}

		[Fact]
		public void ContainerKeepsTheFirstRegistrationAndResolvesAnew()
		{
			var container = new Container();
			int calls = 0;
			// The second registration is ignored. Each Resolve runs the first factory again, so
			// calls goes 1, then 2, and a type with no registration resolves to null.
			container.RegisterType<IComparable>(() => ++calls);
			container.RegisterType<IComparable>(() => -1);
			Assert.Equal(1, container.Resolve<IComparable>());
			Assert.Equal(2, container.Resolve<IComparable>());
			Assert.Null(container.Resolve<IDisposable>());
		}

		[Fact]
		public void Vec3NormalisesLerpsAndCompares()
		{
			var v = new Vec3(3, 0, 4);
			Assert.Equal(new Vec3(0.6f, 0, 0.8f), v.normalized);
			Assert.Equal(5f, v.Normalize());
			Assert.Equal(new Vec3(0.6f, 0, 0.8f), v);
			// With t = 2 the lerp is not clamped: (1, 2, 3) times 2 gives (2, 4, 6).
			Assert.Equal(new Vec3(2, 4, 6), Vec3.Lerp(Vec3.ZERO, new Vec3(1, 2, 3), 2f));
			Assert.NotEqual(new Vec3(1, 2, 3), Vec3.ONE);
			// NaN components never compare equal, so a vector holding NaN is not equal even to an
			// identical vector.
			Assert.False(new Vec3(float.NaN, 0, 0).Equals(new Vec3(float.NaN, 0, 0)));
		}

		[Fact]
		public void SafeCastListDropsNullsAndRefusesOtherTypes()
		{
			// A null list gives null; null items are dropped, and an item of another type throws
			// instead of being skipped.
			Assert.Null(((List<object>)null).SafeCastList<object, string>());
			Assert.Equal(new List<string> { "a", "b" }, new List<object> { "a", null, "b" }.SafeCastList<object, string>());
			Assert.Throws<InvalidCastException>(() => new List<object> { 1 }.SafeCastList<object, string>());
		}
	}
}
