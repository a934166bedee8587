/*
 * Reports the end of a rewarded ad for a token. On a successful reply with m_bSuccess, the Rc
 * takes the returned golds and keeps its current money, and then the caller's callback runs.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_FinishRevardedAds : MMO.Common.Operations.Cl2Rc_FinishRevardedAds
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, string token, bool finished, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_token = token;
			// The flag is inverted: an ad that was not finished asks for no reward.
			handler.Request.m_bNoReward = !finished;
			handler.Send(rc.Operations, EType.Cl2Rc_FinishRevardedAds, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_bSuccess)
				{
					rc.SetMoney(rc.Money, handler.Response.m_iGolds);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
