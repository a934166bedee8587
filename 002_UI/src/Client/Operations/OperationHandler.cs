using System;
using System.Collections.Generic;

using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
	/// <summary>
	/// Base of every client operation's Handler: the request to send, the response that came back
	/// and the callback told the outcome (SUCCESS with the response read, or FAULED).
	/// </summary>
	public class OperationHandler<TRequest, TResponse> : IOperationHandler
		where TRequest : OperationData, new()
		where TResponse : OperationData, new()
	{
		private Action<IOperationHandler, EOpRet> m_callback;

		public OperationHandler()
		{
			Request = new TRequest();
			Response = new TResponse();
		}

		public TRequest Request { get; private set; }
		public TResponse Response { get; private set; }

		/// <summary>
		/// Sends Request as operation type; the callback (may be null) gets the outcome when the
		/// response arrives. False when it could not be sent (not connected): no callback then.
		/// </summary>
		public bool Send(OperationsManager manager, EType type, Action<IOperationHandler, EOpRet> callback)
		{
			m_callback = callback;
			return manager.Send(type, this);
		}

		public EOpRet Start(Dictionary<byte, object> arData)
		{
			Response.From(arData);
			return Finish(EOpRet.SUCCESS);
		}

		public void OnFauled(ReturnCode code)
		{
			Finish(EOpRet.FAULED);
		}

		public EOpRet Update()
		{
			return EOpRet.IN_PROGRESS;
		}

		public void End()
		{
		}

		public OperationData GetRequest()
		{
			return Request;
		}

		public OperationData GetResponse()
		{
			return Response;
		}

		public void OnWaitResponse()
		{
		}

		public void Dispose()
		{
			m_callback = null;
		}

		private EOpRet Finish(EOpRet ret)
		{
			if (m_callback != null)
			{
				m_callback(this, ret);
			}
			return ret;
		}
	}
}
