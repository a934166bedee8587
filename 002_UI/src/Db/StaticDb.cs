/*
 * Turns the serialized table arrays into id-keyed lookups on first use. The Instance getter loads
 * the asset, runs Build, and only then stores it, so callers never see the dictionaries before
 * they are filled. Each table goes through ById, which widens the int id to a long key.
 */
using System;
using System.Collections.Generic;
using StaticData;
using UnityEngine;

/// <summary>
/// The static data, loaded once from Resources/StaticDb: each table is read as an array of rows
/// and kept as a dictionary keyed by the row id.
/// </summary>
public class StaticDb : ScriptableObject
{
	[SerializeField] ads_chain[] m_ads_chain;
	[SerializeField] levelup[] m_levelup;
	[SerializeField] vehicle[] m_vehicle;
	[SerializeField] set_type[] m_set_type;
	[SerializeField] starter_pack[] m_starter_pack;
	[SerializeField] starter_pack_entry[] m_starter_pack_entry;
	[SerializeField] goods[] m_goods;
	[SerializeField] bullet[] m_bullet;
	[SerializeField] equipment[] m_equipment;

	/// <summary>
	/// These are null until Build runs, and only Instance calls Build.
	/// </summary>
	public Dictionary<long, ads_chain> ads_chain { get; private set; }
	public Dictionary<long, levelup> levelup { get; private set; }
	public Dictionary<long, vehicle> vehicle { get; private set; }
	public Dictionary<long, set_type> set_type { get; private set; }
	public Dictionary<long, starter_pack> starter_pack { get; private set; }
	public Dictionary<long, starter_pack_entry> starter_pack_entry { get; private set; }
	public Dictionary<long, goods> goods { get; private set; }
	public Dictionary<long, bullet> bullet { get; private set; }
	public Dictionary<long, equipment> equipment { get; private set; }

	static StaticDb s_instance;

	public static StaticDb Instance
	{
		get
		{
			if (s_instance == null)
			{
				StaticDb db = Resources.Load("StaticDb") as StaticDb;
				if (db == null)
				{
					throw new InvalidOperationException("Resources/StaticDb is missing");
				}
				// If Build throws, s_instance stays unset and the next access loads and builds
				// again.
				db.Build();
				s_instance = db;
			}
			return s_instance;
		}
	}

	void Build()
	{
		ads_chain = ById(m_ads_chain, row => row.id.Value);
		levelup = ById(m_levelup, row => row.id.Value);
		vehicle = ById(m_vehicle, row => row.id.Value);
		set_type = ById(m_set_type, row => row.id.Value);
		starter_pack = ById(m_starter_pack, row => row.id.Value);
		starter_pack_entry = ById(m_starter_pack_entry, row => row.id.Value);
		goods = ById(m_goods, row => row.id.Value);
		bullet = ById(m_bullet, row => row.id.Value);
		equipment = ById(m_equipment, row => row.id.Value);
	}

	/// <summary>
	/// A null array gives an empty table, and a repeated id makes Dictionary.Add throw
	/// ArgumentException, so ids must be unique within each table. The int key widens to long, so
	/// int lookups such as ads_chain.TryGetValue(step, ...) still match.
	/// </summary>
	static Dictionary<long, T> ById<T>(T[] rows, Func<T, int> id)
	{
		Dictionary<long, T> table = new Dictionary<long, T>();
		if (rows != null)
		{
			foreach (T row in rows)
			{
				table.Add(id(row), row);
			}
		}
		return table;
	}
}
