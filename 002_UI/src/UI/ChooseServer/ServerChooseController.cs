/*
 * Builds the server list. Start shows a waiting panel and asks ServerManager to ping the servers;
 * the callback fills one toggle entry per host and then swaps the waiting panel for the list. All
 * entries join one ToggleGroup, and turning an entry on writes its host into
 * ServerManager.HostArea. Disabling tears the entries down and stops a pending fill.
 */
using System.Collections;
using System.Collections.Generic;
using Managers;
using UI.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.ChooseServer
{
	public class ServerChooseController : MonoBehaviour
	{
		public ServerInfoEntryView m_viewPrefab;
		public Transform m_container;
		public Transform m_waitingContainer;

		private readonly List<ServerInfoEntryView> m_views = new List<ServerInfoEntryView>();
		private ToggleGroup m_toggleGroup;

		private void Awake()
		{
			// The ToggleGroup is expected on this same object.
			m_toggleGroup = GetComponent<ToggleGroup>();
		}

		private void Start()
		{
			m_container.gameObject.SetActive(false);
			m_waitingContainer.gameObject.SetActive(true);

			ServerManager.Instance.PingServers(PingIsDone);
		}

		private void PingIsDone(Dictionary<string, HostInfo> serversPing)
		{
			StartCoroutine(FillFromData(serversPing));
		}

		private IEnumerator FillFromData(Dictionary<string, HostInfo> serversPing)
		{
			m_views.Clear();
			// Lets a frame pass before the entries are created, and another before the list is
			// shown.
			yield return null;
			foreach (var hostInfo in serversPing.Values)
			{
				FillHostView(hostInfo);
			}

			yield return null;
			m_container.gameObject.SetActive(true);
			m_waitingContainer.gameObject.SetActive(false);
		}

		private void FillHostView(HostInfo host)
		{
			// Each created entry gets its host data, is registered with the group and is tracked
			// in m_views for cleanup.
			m_container.AddToContainer(m_viewPrefab, view =>
				{
					view.SetData(host);

					// SetData has already run, so the entry for the current HostArea starts
					// switched on.
					m_toggleGroup.RegisterToggle(view.m_toggleButton);
					m_views.Add(view);
					view.m_toggleButton.onValueChanged.AddListener(selected =>
						{
							// Turning a toggle off also raises this event, so only the entry being
							// switched on changes the host.
							if (!selected)
							{
								return;
							}

							OnChangeServer(host);
						});
					view.m_toggleButton.group = m_toggleGroup;
				});
		}

		private void OnChangeServer(HostInfo host)
		{
			Debug.Log($"Choose server: {host.m_host}");
			ServerManager.Instance.HostArea = host.m_host;
		}

		private void OnDisable()
		{
			foreach (var view in m_views)
			{
				m_toggleGroup.UnregisterToggle(view.m_toggleButton);
			}

			m_container.ClearContainer();
			m_views.Clear();
			// Also stops FillFromData, so a fill cannot finish after the entries have been
			// cleared.
			StopAllCoroutines();
		}
	}
}
