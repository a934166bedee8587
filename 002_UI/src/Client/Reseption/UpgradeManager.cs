using System.Collections.Generic;

using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Reseption
{
	/// <summary>
	/// The account's vehicle upgrades and what they make of the characteristics.
	/// </summary>
	public class UpgradeManager
	{
		private readonly Dictionary<int, int[]> m_levels = new Dictionary<int, int[]>();
		private readonly Dictionary<byte, int> m_maxima = new Dictionary<byte, int>();

		/// <summary>The vehicle's upgrade level of that type; 0 when it has none.</summary>
		public int GetLevel(int vehicleId, EUpgradeType upgradeType)
		{
			int[] levels;
			return m_levels.TryGetValue(vehicleId, out levels) ? levels[(int)upgradeType] : 0;
		}

		/// <summary>How far (0..1) currentValue goes towards the characteristic's maximum.</summary>
		public float CalcPercentageOfCharacteristic(EUpgradeType upgradeType, int currentValue)
		{
			int maximum;
			if (!m_maxima.TryGetValue((byte)upgradeType, out maximum) || maximum <= 0)
			{
				return 0f;
			}
			return Mathf.Clamp01((float)currentValue / maximum);
		}

		internal void SetLevels(int vehicleId, int tower, int gun, int armor, int engine)
		{
			m_levels[vehicleId] = new int[] { tower, gun, armor, engine };
		}

		/// <summary>A new login: no levels yet, and the largest value of each characteristic by
		/// EUpgradeType (the login's m_upgradeInfo).</summary>
		internal void Reset(Dictionary<byte, int> maxima)
		{
			m_levels.Clear();
			m_maxima.Clear();
			if (maxima != null)
			{
				foreach (KeyValuePair<byte, int> pair in maxima)
				{
					m_maxima[pair.Key] = pair.Value;
				}
			}
		}
	}
}
