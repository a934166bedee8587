/*
 * Sends an empty request for the active stocks and passes the callback straight to Send; the reply
 * changes no Rc state here.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_GetActiveStocks : MMO.Common.Operations.Cl2Rc_GetActiveStocks
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Send(rc.Operations, EType.Cl2Rc_GetActiveStocks, callback);
		}
	}
}
