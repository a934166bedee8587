/*
 * Buys golds for a purchase order and a token. A successful reply with m_bSuccess sets both the
 * Rc's money and its golds from the response, and then the callback runs for every outcome.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Sv_BuyGolds : MMO.Common.Operations.Cl2Sv_BuyGolds
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, int golds, string order, string token, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_iGolds = golds;
			handler.Request.m_strOrder = order;
			// The order doubles as the transaction id.
			handler.Request.m_strTransaction = order;
			handler.Request.m_strToken = token;
			handler.Send(rc.Operations, EType.Cl2Sv_BuyGolds, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_bSuccess)
				{
					rc.SetMoney(handler.Response.m_iMoney, handler.Response.m_iGolds);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
