/*
 * Sends the login request with the credentials, device data, origin and protocol version. Only a
 * successful reply whose login type is at least eNORMAL reaches Rc.OnLogin, while the callback
 * runs on every outcome.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Login : MMO.Common.Operations.Login
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// A successful login gives the Rc the account before the callback runs.
		/// </summary>
		public static void SendRequest(Rc rc, string guid, string login, string password, string deviceId, string deviceInfo, ELoginFrom loginFrom, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_guid = guid;
			handler.Request.m_strLogin = login;
			handler.Request.m_strPassword = password;
			handler.Request.m_deviceId = deviceId;
			handler.Request.m_deviceInfo = deviceInfo;
			handler.Request.m_loginFrom = (byte)loginFrom;
			// PROTOCOL_ID is a string parsed here; a non-numeric value throws FormatException
			// before anything is sent.
			handler.Request.m_version = int.Parse(PROTOCOL_ID);
			handler.Send(rc.Operations, EType.Login, (h, ret) =>
			{
				// The failures are the negative login types.
				if (ret == EOpRet.SUCCESS && handler.Response.m_eLoginType >= ELoginType.eNORMAL)
				{
					rc.OnLogin(handler.Response);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
