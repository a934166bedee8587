using System;
using System.Collections.Generic;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using Reseption;
using UI;

namespace Managers
{
	/// <summary>
	/// The special offers (stocks) running now, by stock id, as the reception tells them.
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

		/// <summary>Null until the reception has told the list.</summary>
		public List<int> ActiveStocks { get; private set; }

		/// <summary>
		/// Asks the reception for the list once it is connected (now, or on the next connect
		/// while the list is not known).
		/// </summary>
		public void Init()
		{
			RcClient.Instance.OnChangeConnectState -= OnChangeConnectState;
			RcClient.Instance.OnChangeConnectState += OnChangeConnectState;
			OnChangeConnectState(RcClient.Instance.ConnectState);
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

		void OnChangeConnectState(ERcConnectState state)
		{
			if (state == ERcConnectState.CS_CONNECTED && ActiveStocks == null)
			{
				Ask(true);
			}
		}

		/// <summary>
		/// A refusal is asked again once: the login may have been sent just after the request.
		/// </summary>
		void Ask(bool again)
		{
			Cl2Rc_GetActiveStocks.SendRequest(RcClient.Instance.Rc, (handler, ret) =>
			{
				if (ret != EOpRet.SUCCESS)
				{
					if (again)
					{
						Ask(false);
					}
					return;
				}
				Cl2Rc_GetActiveStocks.Response response = ((Cl2Rc_GetActiveStocks.Handler)handler).Response;
				ActiveStocks = new List<int>(response.m_stocks ?? new int[0]);
				StocksController.ActiveStockTimeOver = DateTime.UtcNow.AddSeconds(response.m_secondsLeft);
			});
		}
	}
}
