/*
 * Requests the values of the named server variables; the array is sent as given, and the reply
 * reaches only the callback, leaving the Rc unchanged.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_GetServerVariables : MMO.Common.Operations.Cl2Rc_GetServerVariables
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		public static void SendRequest(Rc rc, string[] variables, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_variables = variables;
			handler.Send(rc.Operations, EType.Cl2Rc_GetServerVariables, callback);
		}
	}
}
