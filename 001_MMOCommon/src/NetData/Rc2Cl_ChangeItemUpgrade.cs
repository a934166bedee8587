/*
 * Message giving a vehicle id and four upgrade bytes for tower, gun, armor and engine.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public class Rc2Cl_ChangeItemUpgrade : Data
	{
		public int  m_vehicleId;
		public byte m_upgradeTower;
		public byte m_upgradeGun;
		public byte m_upgradeArmor;
		public byte m_upgradeEngine;

		public override EDataType Type => EDataType.Rc2Cl_ChangeItemUpgrade;

		/// <summary>
		/// The parameterless form zeroes the vehicle id and all four upgrade levels.
		/// </summary>
		public Rc2Cl_ChangeItemUpgrade() : this(0, 0, 0, 0, 0)
		{
			
        }

		/// <summary>
		/// Each upgrade level is a byte, so it holds values from 0 to 255.
		/// </summary>
		public Rc2Cl_ChangeItemUpgrade(int vehicleId, byte tower, byte gun, byte armor, byte engine)
		{
			m_vehicleId = vehicleId;
			m_upgradeTower = tower;
			m_upgradeGun = gun;
			m_upgradeArmor = armor;
			m_upgradeEngine = engine;
        }
	}
}
