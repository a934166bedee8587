using System;
using System.Collections.Generic;

namespace Managers
{
	/// <summary>
	/// The special offers (stocks) running now, by stock id.
	/// </summary>
	public class StocksManager
	{
		static StocksManager s_instance;

		readonly Random m_random = new Random();

		public static StocksManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new StocksManager();
				}
				return s_instance;
			}
		}

		/// <summary>Null until the list is known.</summary>
		public List<int> ActiveStocks { get; private set; }

		/// <summary>
		/// The reception's list (Cl2Rc_GetActiveStocks) is not asked for yet: the client has no
		/// wrapper for that operation, so no stock is running.
		/// </summary>
		public void Init()
		{
			ActiveStocks = new List<int>();
		}

		public bool TryPickRandomStock(out int stockId)
		{
			stockId = 0;
			if (ActiveStocks == null || ActiveStocks.Count == 0)
			{
				return false;
			}
			stockId = ActiveStocks[m_random.Next(ActiveStocks.Count)];
			return true;
		}
	}
}
