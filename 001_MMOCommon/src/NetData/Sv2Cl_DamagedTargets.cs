/*
 * Message pairing an array of target ids with a single damage value.
 */
namespace MMO.Common.NetData
{
	public class Sv2Cl_DamagedTargets : Data
	{
		public string[] m_targets;
		public int m_damage;

		public override EDataType Type => EDataType.Sv2Cl_DamagedTargets;

		/// <summary>
		/// Defaults to an empty, non-null array and 0 damage.
		/// </summary>
		public Sv2Cl_DamagedTargets() : this(new string[] {}, 0)
		{
		}

		public Sv2Cl_DamagedTargets(string[] targets, int damage)
		{
			m_targets = targets;
			m_damage = damage;
		}
	}
}
