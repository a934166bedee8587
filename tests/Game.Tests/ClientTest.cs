using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ExitGames.Client.Photon;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using Reseption;
using Servers;
using UI;
using UnityEngine;
using Xunit;

// The engine stand-in and the client's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests that run the client: an empty scene and fresh PlayerPrefs for each test,
	/// IoCContainerConfig as the first scene holds it, and the frame step that drives everything.
	/// </summary>
	public abstract class ClientTest : IDisposable
	{
		protected ClientTest()
		{
			EngineLoop.Reset();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			new GameObject("IoC").AddComponent<Core.IoCContainerConfig>();
		}

		protected static Rc Rc
		{
			get { return RcClient.Instance.Rc; }
		}

		protected static void Step(int frames = 1, float deltaTime = 0.1f)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step(deltaTime);
			}
		}

		/// <summary>Frames with AppEntry's net update before each: a request reaches the server at once, its answer comes in the next update.</summary>
		protected static void Pump(int frames = 3)
		{
			for (int i = 0; i < frames; i++)
			{
				RcClient.Instance.OnUpdate();
				Core.Game.Instance.OnUpdate();
				Step();
			}
		}

		/// <summary>RcClient lives for the process: drops an earlier test's connection (its loss loads the Start scene through a UIManager), then aims it at address.</summary>
		protected static void AimReception(string address)
		{
			GameObject stale = Node("UI", null);
			stale.AddComponent<UIManager>();
			RcClient.Instance.Disconnect();
			RcClient.Instance.OnUpdate();
			UnityEngine.Object.Destroy(stale);
			RcClient.Instance.Settings.ServerAddress = address;
		}

		/// <summary>Connects if needed and logs in, by device when login is empty; the answered login.</summary>
		protected static Login.Handler LogIn(string login, string password)
		{
			if (!Rc.IsConnected)
			{
				Assert.True(RcClient.Instance.Connect());
				Pump();
			}
			Login.Handler result = null;
			Login.SendRequest(Rc, Rc.Guid, login, password, "device", "model|1024|os",
				login.Length == 0 ? Login.ELoginFrom.FROM_NONE : Login.ELoginFrom.PASSWORD, (h, ret) =>
				{
					Assert.Equal(EOpRet.SUCCESS, ret);
					result = (Login.Handler)h;
				});
			Pump();
			Assert.NotNull(result);
			return result;
		}

		/// <summary>An object of the scene (or of a prefab) under parent.</summary>
		protected static GameObject Node(string name, Transform parent)
		{
			GameObject node = new GameObject(name);
			if (parent != null)
			{
				node.transform.SetParent(parent, false);
			}
			return node;
		}

		/// <summary>A new object (under parent) holding a T.</summary>
		protected static T Add<T>(Transform parent = null) where T : Component
		{
			return Node(typeof(T).Name, parent).AddComponent<T>();
		}

		/// <summary>An inactive object with T; its unset engine references become child objects, as a prefab
		/// holds them, and its unset arrays empty ones; setup runs before it wakes.</summary>
		protected static T Build<T>(Transform parent, Action<T> setup = null) where T : Component
		{
			GameObject node = Node(typeof(T).Name, parent);
			node.SetActive(false);
			T component = node.AddComponent<T>();
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				if (field.GetValue(component) != null)
				{
					continue;
				}
				if (type.IsArray)
				{
					field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type == typeof(Transform))
				{
					field.SetValue(component, Node(field.Name, node.transform).transform);
				}
				else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (type.Assembly == typeof(Component).Assembly || type == typeof(ToggleContainer)))
				{
					field.SetValue(component, Node(field.Name, node.transform).AddComponent(type));
				}
			}
			if (setup != null)
			{
				setup(component);
			}
			return component;
		}

		/// <summary>A scene object: built, then activated once its references are set.</summary>
		protected static T Scene<T>(Transform parent, Action<T> setup = null) where T : Component
		{
			T component = Build(parent, setup);
			component.gameObject.SetActive(true);
			return component;
		}

		/// <summary>The reception stand-in, keeping the requests it got.</summary>
		protected class Reception : ReceptionServer
		{
			public readonly List<OperationRequest> Requests = new List<OperationRequest>();

			protected override void OnOperationRequest(ServerConnection connection, OperationRequest request)
			{
				Requests.Add(request);
				base.OnOperationRequest(connection, request);
			}
		}

		public virtual void Dispose()
		{
			EngineLoop.Reset();
		}
	}
}
