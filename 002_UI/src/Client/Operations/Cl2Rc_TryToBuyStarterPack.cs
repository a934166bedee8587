/*
 * Buys a starter pack with a purchase order and a token. On a successful reply with m_bSuccess,
 * the whole response goes to Rc.OnStarterPackBought before the callback runs, and the callback
 * runs for every outcome.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryToBuyStarterPack : MMO.Common.Operations.Cl2Rc_TryToBuyStarterPack
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, int starterPackId, string order, string token, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_iStarterPackId = starterPackId;
			handler.Request.m_strOrder = order;
			// The order string is sent as the transaction id as well.
			handler.Request.m_strTransaction = order;
			handler.Request.m_strToken = token;
			handler.Send(rc.Operations, EType.Cl2Rc_TryToBuyStarterPack, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_bSuccess)
				{
					rc.OnStarterPackBought(handler.Response);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
