/*
 * Sends an accept-group-invitation request with the given account id through the Rc's operations
 * manager; no Rc state is updated when the reply comes.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_AddToGroupSuccess : MMO.Common.Operations.Cl2Rc_AddToGroupSuccess
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, int accId, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_accountId = accId;
			handler.Send(rc.Operations, EType.Cl2Rc_AddToGroupSuccess, callback);
		}
	}
}
