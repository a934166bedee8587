/*
 * Asks to rename the player. When the reply succeeds with error code 0, the Rc takes the returned
 * money and keeps its golds; the callback then runs for every outcome.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryChangeName : MMO.Common.Operations.Cl2Rc_TryChangeName
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, string name, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_name = name;
			handler.Send(rc.Operations, EType.Cl2Rc_TryChangeName, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_iErrorCode == 0)
				{
					rc.SetMoney(handler.Response.m_money, rc.Golds);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
