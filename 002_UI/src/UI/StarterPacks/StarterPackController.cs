/*
 * Shows a starter-pack button with a countdown when the server offers a pack. Start hides the
 * button, and OnBought asks the server for the current pack id and seconds left. The same request
 * repeats whenever Rc reports that a pack was bought. TryToShowButton restarts the countdown and
 * shows the button only if that id exists in StaticDb. ShowStarterPackWindow opens a
 * StarterPackInfo dialog filled with the pack and its entries from PackEntries.
 */
using System.Collections;
using System.Collections.Generic;
using Managers;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using StaticData;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

namespace UI.StarterPacks
{
    public class StarterPackController : MonoBehaviour 
    {
        public RectTransform m_starterPackButton;
        public Text m_timerText;
        public StarterPackInfo m_windowPrefab;

        /// <summary>
        /// The id holds -1 until the first server response. Every use checks it against StaticDb
        /// first.
        /// </summary>
        private int m_starterPackId = -1;
        private int m_secondsLeft;
        private Coroutine m_timerCor;
        private Dictionary<int, List<starter_pack_entry>> m_packEntries;


        /// <summary>
        /// This is built on first access by grouping every starter_pack_entry by its
        /// starter_pack_id, and then cached. For example, entries a and b with id 3 and c with id 5
        /// give {3: [a, b], 5: [c]}.
        /// </summary>
        private Dictionary<int, List<starter_pack_entry>> PackEntries
        {
            get
            {
                if (m_packEntries == null)
                {
                    m_packEntries = new Dictionary<int, List<starter_pack_entry>>();
                    foreach (var entry in StaticDb.Instance.starter_pack_entry.Values)
                    {
                        if (!m_packEntries.ContainsKey(entry.starter_pack_id.Value))
                        {
                            m_packEntries.Add(entry.starter_pack_id.Value, new List<starter_pack_entry>());
                        }
                        m_packEntries[entry.starter_pack_id.Value].Add(entry);
                    }
                }
                return m_packEntries;
            }
        }

        private void Start()
        {
            m_starterPackButton.gameObject.SetActive(false);

            OnBought();
            // The handler is subscribed after the first request and unsubscribed in OnDestroy.
            Reseption.RcClient.Instance.Rc.OnStarterPackHasBeenBought += OnBought;
        }

        private void OnBought()
        {
            MMO.Client.Unity.Operations.Cl2Rc_TryToGetStarterPack.SendRequest(Reseption.RcClient.Instance.Rc,
                                                                             (handler, ret) =>
                                                                             {
                                                                                 var h =
                                                                                     (MMO.Client.Unity.Operations.Cl2Rc_TryToGetStarterPack.Handler)
                                                                                     handler;
                                                                                 m_starterPackId =
                                                                                     h.Response.m_starter_pack_id;
                                                                                 m_secondsLeft =
                                                                                     h.Response.m_seconds_left;
                                                                                 TryToShowButton();
                                                                             });
        }

        private void OnDestroy()
        {
            Reseption.RcClient.Instance.Rc.OnStarterPackHasBeenBought -= OnBought;
        }

        private void TryToShowButton()
        {
            // Stopping the old countdown first means a repeated response never leaves two timers
            // writing to the same text.
            if (m_timerCor != null)
            {
                StopCoroutine(m_timerCor);
                m_timerCor = null;
            }

            if (!StaticDb.Instance.starter_pack.ContainsKey(m_starterPackId))
            {
                m_starterPackButton.gameObject.SetActive(false);
                return;
            }

            m_timerCor = StartCoroutine(UpdateTimer());
            m_starterPackButton.gameObject.SetActive(true);
        }

        private IEnumerator UpdateTimer()
        {
            // The countdown works on a copy, so m_secondsLeft keeps the server value. The loop has
            // no end condition; it runs until TryToShowButton stops it or the object stops running
            // coroutines.
            var time = m_secondsLeft;
            while (true)
            {
                m_timerText.text = TimeUtils.Time2Str(time);
                time--;
                yield return new WaitForSeconds(1f);
            }
        }

        public void ShowStarterPackWindow()
        {
            // The id is checked again because a later server response may have replaced it since
            // the button was shown.
            if (!StaticDb.Instance.starter_pack.ContainsKey(m_starterPackId))
            {
                m_starterPackButton.gameObject.SetActive(false);
                return;
            }

            var starterPack = StaticDb.Instance.starter_pack[m_starterPackId];
            UIManager.Instance().ShowDialog(m_windowPrefab,
                                            (info, window) =>
                                            {
                                                info.SetData(starterPack, PackEntries[starterPack.id.Value]);
                                                window.SetAreaClosable();
                                            });
        }
    }
}
