using System.Collections.Generic;

using ExitGames.Client.Photon;

using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
	/// <summary>
	/// The operations a connection may send. Sends a handler's request through the peer and hands
	/// each response to the oldest handler waiting for that operation type.
	/// </summary>
	public class OperationsManager : IOperationsManager
	{
		private readonly Dictionary<EType, IOperation> m_operations = new Dictionary<EType, IOperation>();
		private readonly Dictionary<EType, Queue<IOperationHandler>> m_waiting = new Dictionary<EType, Queue<IOperationHandler>>();

		public OperationsManager(params IOperation[] operations)
		{
			foreach (IOperation op in operations)
			{
				Register(op);
			}
		}

		/// <summary>The connection requests go through; set when it starts connecting.</summary>
		public PhotonPeer Peer { get; set; }

		public bool Register(IOperation op)
		{
			if (m_operations.ContainsKey(op.OpType))
			{
				return false;
			}
			op.OpManager = this;
			m_operations.Add(op.OpType, op);
			m_waiting.Add(op.OpType, new Queue<IOperationHandler>());
			return true;
		}

		public bool UnRegister(EType eType)
		{
			IOperation op;
			if (!m_operations.TryGetValue(eType, out op))
			{
				return false;
			}
			m_operations.Remove(eType);
			m_waiting.Remove(eType);
			op.Dispose();
			return true;
		}

		/// <summary>Nothing to do: the peer delivers the responses inside its Service().</summary>
		public void Update()
		{
		}

		/// <summary>A client serves no requests.</summary>
		public Dictionary<byte, object> OnOperationRequested(EType eType, Dictionary<byte, object> data, out ReturnCode returnCode)
		{
			returnCode = ReturnCode.OperationNotSupported;
			return null;
		}

		public bool Send(EType eType, IOperationHandler handler)
		{
			Queue<IOperationHandler> waiting;
			if (Peer == null || !m_waiting.TryGetValue(eType, out waiting)
				|| !Peer.OpCustom((byte)eType, handler.GetRequest().To(), true))
			{
				return false;
			}
			waiting.Enqueue(handler);
			handler.OnWaitResponse();
			return true;
		}

		public bool OnOperationResponsed(EType eType, Dictionary<byte, object> data, ReturnCode returnCode)
		{
			Queue<IOperationHandler> waiting;
			if (!m_waiting.TryGetValue(eType, out waiting) || waiting.Count == 0)
			{
				return false;
			}
			IOperationHandler handler = waiting.Dequeue();
			if (returnCode == ReturnCode.Ok)
			{
				handler.Start(data);
			}
			else
			{
				handler.OnFauled(returnCode);
			}
			handler.End();
			handler.Dispose();
			return true;
		}

		/// <summary>Drops the requests still waiting: after a disconnect no response comes.</summary>
		public void Clear()
		{
			foreach (Queue<IOperationHandler> waiting in m_waiting.Values)
			{
				while (waiting.Count > 0)
				{
					waiting.Dequeue().Dispose();
				}
			}
		}
	}
}
