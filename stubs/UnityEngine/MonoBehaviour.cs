// Stand-in for the Unity engine (UnityEngine.dll): MonoBehaviour with its messages, coroutines and Invoke; Time; the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_enabledSent, m_started, m_destroySent;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(Messages.Call(this, m, null) as IEnumerator, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!m_gameObject.activeInHierarchy || m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			EngineLoop.s_coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { StopWhere(c => c == routine); }
		public void StopCoroutine(string methodName) { StopWhere(c => c.m_method == methodName); }
		public void StopAllCoroutines() { StopWhere(c => true); }

		void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in EngineLoop.s_coroutines)
				if (c.m_owner == this && match(c))
					c.m_done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.s_invokes.Add(new Invocation { m_owner = this, m_method = methodName, m_due = Time.s_time + time, m_rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Invocation i in EngineLoop.s_invokes)
				if (i.m_owner == this && i.m_method == methodName)
					i.m_cancelled = true;
		}

		// Its GameObject became active in the hierarchy (or it was added to an active one).
		internal void BecameActive()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				EngineLoop.s_pendingStart.Add(this);
				Messages.Send(this, Messages.Awake);
			}
			if (!m_enabledSent && !m_destroyed && m_gameObject.activeInHierarchy)
			{
				m_enabledSent = true;
				Messages.Send(this, Messages.OnEnable);
			}
		}

		internal void BecameInactive()
		{
			SendDisable();
			StopAllCoroutines();
		}

		void SendDisable()
		{
			if (!m_enabledSent)
				return;
			m_enabledSent = false;
			Messages.Send(this, Messages.OnDisable);
		}

		// OnDisable and OnDestroy, once; a destroyed GameObject sends them to all its behaviours
		// before it removes any, so OnDestroy still finds the other components.
		internal void SendDestroy()
		{
			if (m_destroySent)
				return;
			m_destroySent = true;
			BecameInactive();
			if (m_awoken)
				Messages.Send(this, Messages.OnDestroy);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed)
				return;
			SendDestroy();
			base.DestroyNow();
			EngineLoop.s_behaviours.Remove(this);
			EngineLoop.s_pendingStart.Remove(this);
		}
	}

	// Unity's messages: found by name on the class or its bases (any visibility), most derived first.
	internal static class Messages
	{
		internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6,
			OnApplicationQuit = 7;
		static readonly string[] s_names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };
		static readonly Dictionary<Type, MethodInfo[]> s_cache = new Dictionary<Type, MethodInfo[]>();

		internal static MethodInfo Find(Type type, string name, int parameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters)
						return m;
			return null;
		}

		internal static object Send(Object target, int message, params object[] args)
		{
			MethodInfo[] methods;
			if (!s_cache.TryGetValue(target.GetType(), out methods))
			{
				methods = new MethodInfo[s_names.Length];
				for (int i = 0; i < methods.Length; i++)
					methods[i] = Find(target.GetType(), s_names[i], 0);
				s_cache[target.GetType()] = methods;
			}
			return methods[message] == null ? null : Call(target, methods[message], args.Length == 0 ? null : args);
		}

		// An exception thrown by a message is logged (LogType.Exception) and the engine goes on.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_method;
		internal bool m_done;
		object m_wait;
		double m_until;
		int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			m_owner = owner;
			m_routine = routine;
			m_method = method;
		}

		// What was yielded: null or anything else = next frame, WaitForSeconds = game time, a Coroutine
		// (or an IEnumerator, run as one) = until it ends, an object with a bool isDone (WWW) = until true.
		internal bool Ready()
		{
			if (m_wait is WaitForSeconds)
				return Time.s_time + 1e-5 >= m_until;
			if (m_wait is Coroutine)
				return ((Coroutine)m_wait).m_done;
			PropertyInfo p = m_wait == null ? null : m_wait.GetType().GetProperty("isDone");
			if (p != null && p.PropertyType == typeof(bool))
				return (bool)p.GetValue(m_wait);
			return Time.frameCount > m_frame;
		}

		internal bool WaitsOnEnded() { return m_wait is Coroutine && ((Coroutine)m_wait).m_done; }

		internal void Advance()
		{
			try
			{
				if (!m_routine.MoveNext())
				{
					m_done = true;
					return;
				}
			}
			catch (Exception e)
			{
				m_done = true;
				Debug.LogException(e);
				return;
			}
			m_wait = m_routine.Current;
			m_frame = Time.frameCount;
			if (m_wait is WaitForSeconds)
				m_until = Time.s_time + ((WaitForSeconds)m_wait).m_seconds;
			else if (m_wait is IEnumerator)
				m_wait = m_owner.StartCoroutine((IEnumerator)m_wait);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour m_owner;
		internal string m_method;
		internal double m_due;
		internal float m_rate;
		internal bool m_cancelled;
	}

	public static class Time
	{
		internal static double s_time;
		internal static float s_deltaTime, s_smoothDeltaTime;
		internal static int s_frameCount;
		static float s_timeScale = 1f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float smoothDeltaTime { get { return s_smoothDeltaTime; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
		public static int frameCount { get { return s_frameCount; } }

		internal static void Advance(float dt)
		{
			// deltaTime is only scaled by timeScale here, with no upper cap; Unity also limits
			// deltaTime to Time.maximumDeltaTime, a third of a second by default, so a long step
			// here adds its full length to time.
			s_deltaTime = dt * s_timeScale;
			s_time += s_deltaTime;
			s_frameCount++;
			s_smoothDeltaTime = s_frameCount == 1 ? s_deltaTime : s_smoothDeltaTime + (s_deltaTime - s_smoothDeltaTime) * 0.2f;
		}

		internal static void Reset()
		{
			s_time = 0;
			s_deltaTime = s_smoothDeltaTime = 0f;
			s_frameCount = 0;
			s_timeScale = 1f;
		}
	}

	/// <summary>Stand-in driver: the host (a test, the start) calls Step once per frame; nothing sleeps.</summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
		static bool s_inStep;

		/// <summary>Raised once per Step after Update (tweens advance here).</summary>
		public static event Action Updating;

		/// <summary>Advances Time by deltaTime and runs what is due: Start, Update, coroutines, Invokes, Updating, LateUpdate, then Destroys.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			s_inStep = true;
			try
			{
				RunStarts();
				foreach (MonoBehaviour b in s_behaviours.ToArray())
					if (b.m_started && b.m_enabledSent && !b.m_destroyed)
						Messages.Send(b, Messages.Update);
				RunCoroutines();
				RunInvokes();
				if (Updating != null)
					Updating();
				foreach (MonoBehaviour b in s_behaviours.ToArray())
					if (b.m_started && b.m_enabledSent && !b.m_destroyed)
						Messages.Send(b, Messages.LateUpdate);
			}
			finally
			{
				s_inStep = false;
				Input.s_keysDown.Clear();
				FlushDestroys();
			}
		}

		/// <summary>For tests: destroys every object (also those kept on load), clears the scene, Time, PlayerPrefs memory
		/// (read again from the saved file on next use), loaded resources, Input, the active scene name and the event subscribers.</summary>
		public static void Reset()
		{
			Application.ResetState();
			Updating = null;
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_transform.m_parent == null)
					go.DestroyNow();
			s_objects.Clear();
			s_behaviours.Clear();
			s_pendingStart.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingDestroy.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.s_values = null;
			Resources.s_loaded.Clear();
			SceneManager.s_activeScene = "";
		}

		internal static void SendQuit()
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_awoken && !b.m_destroyed)
					Messages.Send(b, Messages.OnApplicationQuit);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (t <= 0f && !s_inStep)
				DestroyNow(obj);
			else
				s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, t <= 0f ? double.NegativeInfinity : Time.s_time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			if (obj is GameObject)
				((GameObject)obj).DestroyNow();
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
				((Component)obj).DestroyNow();
			else
			{
				Messages.Send(obj, Messages.OnDisable);
				Messages.Send(obj, Messages.OnDestroy);
				obj.m_destroyed = true;
			}
		}

		static void FlushDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<KeyValuePair<Object, double>> due = s_pendingDestroy.FindAll(p => p.Value <= Time.s_time + 1e-5);
				if (due.Count == 0)
					return;
				s_pendingDestroy.RemoveAll(p => p.Value <= Time.s_time + 1e-5);
				foreach (KeyValuePair<Object, double> p in due)
					DestroyNow(p.Key);
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in s_pendingStart.ToArray())
				{
					if (!b.m_enabledSent || b.m_destroyed)
						continue;
					any = true;
					s_pendingStart.Remove(b);
					b.m_started = true;
					IEnumerator routine = Messages.Send(b, Messages.Start) as IEnumerator;
					if (routine != null)
						b.StartCoroutine(routine);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.Ready())
					c.Advance();
			// A coroutine waiting on one that ended in this pass goes on in the same frame.
			for (bool any = true; any; )
			{
				any = false;
				foreach (Coroutine c in s_coroutines.ToArray())
					if (!c.m_done && c.WaitsOnEnded())
					{
						any = true;
						c.Advance();
					}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				while (!i.m_cancelled && !i.m_owner.m_destroyed && i.m_due <= Time.s_time + 1e-5)
				{
					if (i.m_rate > 0f)
						i.m_due += i.m_rate;
					else
						i.m_cancelled = true;
					MethodInfo m = Messages.Find(i.m_owner.GetType(), i.m_method, 0);
					if (m != null)
						Messages.Call(i.m_owner, m, null);
					else
					{
						i.m_cancelled = true;
						Debug.LogError("Trying to Invoke method: " + i.m_owner.GetType().Name + "." + i.m_method + " couldn't be called.");
					}
				}
			}
			s_invokes.RemoveAll(i => i.m_cancelled || i.m_owner.m_destroyed);
		}
	}
}
