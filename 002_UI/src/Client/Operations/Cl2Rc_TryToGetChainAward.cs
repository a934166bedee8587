/*
 * Claims the chain award for one step. On a successful reply, the Rc records the captured step
 * together with the reply's m_viewAds, and the callback follows for every outcome.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryToGetChainAward : MMO.Common.Operations.Cl2Rc_TryToGetChainAward
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, int step, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_step = step;
			handler.Send(rc.Operations, EType.Cl2Rc_TryToGetChainAward, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_success)
				{
					rc.OnChainAward(step, handler.Response.m_viewAds);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
