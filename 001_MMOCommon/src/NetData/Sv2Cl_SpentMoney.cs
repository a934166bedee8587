/*
 * Message holding a total and a current spent-money amount.
 */
namespace MMO.Common.NetData
{
	public class Sv2Cl_SpentMoney : Data
	{
		public int m_totalSpentMoney;
		public int m_currentSpentMoney;

		public override EDataType Type => EDataType.Sv2Cl_SpentMoney;

		/// <summary>
		/// Both constructors default the current amount to 1, not 0.
		/// </summary>
		public Sv2Cl_SpentMoney() : this(0, 1)
		{
		}

		public Sv2Cl_SpentMoney(int totalSpentMoney, int currentSpentMoney = 1)
		{
			m_totalSpentMoney = totalSpentMoney;
			m_currentSpentMoney = currentSpentMoney;
		}
	}
}
