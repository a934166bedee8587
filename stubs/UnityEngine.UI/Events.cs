// Stand-in for Unity events (UnityEngine.dll, UnityEngine.Events): listener lists invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_calls = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (call != null)
			{
				m_calls.Add(call);
			}
		}

		protected void RemoveCall(Delegate call)
		{
			m_calls.RemoveAll(c => c.Equals(call));
		}

		// A copy, so listeners added or removed while invoking take effect on the next Invoke.
		protected Delegate[] Calls()
		{
			return m_calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			m_calls.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in Calls())
			{
				((UnityAction)call)();
			}
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Calls())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
