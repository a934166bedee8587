/*
 * Starts a rewarded ad with the given options string and passes the callback straight to Send; no
 * Rc state is touched here.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_StartRevardedAds : MMO.Common.Operations.Cl2Rc_StartRevardedAds
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, string options, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_options = options;
			handler.Send(rc.Operations, EType.Cl2Rc_StartRevardedAds, callback);
		}
	}
}
