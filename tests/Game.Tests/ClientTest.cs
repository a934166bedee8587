using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Servers;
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

		protected static void Step(int frames = 1, float deltaTime = 0.1f)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step(deltaTime);
			}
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
