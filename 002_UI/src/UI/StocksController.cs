/*
 * After battles, may open a vehicle stock dialog on the hangar. Awake starts TryToShowStock, which
 * does nothing while BattleCounter is 0. Otherwise it waits for StocksManager to load its stocks
 * and then shows one random active stock.
 */
using System;
using Managers;
using UI;
using UI.Extensions;
using UnityEngine;

namespace UI
{
	public class StocksController : MonoBehaviour
	{
		public GameObject m_vehicleContent;

		public Sprite m_stockHeader;

		/// <summary>
		/// This counter is static, so its value survives scene reloads.
		/// </summary>
		public static int BattleCounter { get; set; }
		public static DateTime? ActiveStockTimeOver { get; set; }

		private void Awake()
		{
			StartCoroutine(TryToShowStock());
		}

		private System.Collections.IEnumerator TryToShowStock()
		{
			if (BattleCounter == 0)
			{
				yield break;
			}

			while (StocksManager.Instance.ActiveStocks == null)
			{
				yield return new WaitForSeconds(1f);
			}

			// A stock shows after battle 1 and after every even-numbered battle: counts 1, 2 and 4
			// show, while 3 and 5 do not.
			var showActive = BattleCounter == 1 || BattleCounter % 2 == 0;
			if (showActive)
			{
				showActive = StocksManager.Instance.ActiveStocks.Count > 0;
			}
			if (showActive)
			{
				ShowActiveStock();
			}
		}

		private void ShowActiveStock()
		{
			int stockId;
			// If no stock can be picked, no dialog opens.
			if (!StocksManager.Instance.TryPickRandomStock(out stockId))
			{
				return;
			}

			ModalWindow modalWindow = null;
			var stockView =
				UIManager.Instance().ShowDialog<VehicleStockView>(m_vehicleContent, string.Empty, window => { modalWindow = window; });
			modalWindow.SetAreaClosable();
			stockView.SetView(stockId, modalWindow, GetComponent<HangarController>().m_navigationController);
		}
	}
}
