/*
 * Builds one reward-ad button for each entry of the static ads chain and keeps at most one of them
 * enabled. The enabled one is the first in chain order whose cooldown has ended or that has no
 * cooldown recorded. Buttons are created once, on the first enable. They are re-evaluated whenever
 * the server signals a change to the ad view times or a button finishes its countdown. The server
 * event is subscribed only while this component is enabled.
 */
using UI.Extensions;
using UnityEngine;
using Reseption;

public class AdsButtonsController : MonoBehaviour
{
    public Transform m_container;
    public AdsViewButton m_prefab;

    private AdsViewButton[] m_buttons;

    void OnEnable()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        CreateViews();
        UpdateViews();

        RcClient.Instance.Rc.OnViewAdsChanged += UpdateViews;
    }

    void OnDisable()
    {
        RcClient.Instance.Rc.OnViewAdsChanged -= UpdateViews;
    }

    private void CreateViews()
    {
        // A second enable reuses the buttons already built instead of adding more to the
        // container.
        if (m_buttons != null && m_buttons.Length > 0)
        {
            return;
        }

        // Slots are indexed by chain id minus one, so chain ids must run from 1 to the chain count
        // for every slot to be filled.
        m_buttons = new AdsViewButton[StaticDb.Instance.ads_chain.Count];

        foreach (var pair in StaticDb.Instance.ads_chain)
        {
            var chain = pair.Value;

            m_container.AddToContainer(m_prefab, (AdsViewButton view) => {
                view.SetView(chain);
                m_buttons[chain.id.Value - 1] = view;
                // When this button's countdown ends, all buttons are re-evaluated, so the next
                // free one in order can be enabled.
                view.OnCooldownFinish += UpdateViews;
            });
        }
    }

    public void UpdateViews()
    {
        if (m_buttons == null)
        {
            return;
        }

        if (m_buttons.Length == 0)
        {
            return;
        }

        int nextAdsIndex = -1;

        for (int i = 0; i < m_buttons.Length; ++i)
        {
            // Nothing is touched until every slot has been filled by CreateViews.
            if (m_buttons[i] == null)
            {
                return;
            }

            int secondsLeft = 0;

            // ViewAds maps a chain id to the UTC time its cooldown ends. Example: {1: a past time,
            // 2: now plus 90 s} gives button 0 zero seconds and marks it as next, while button 1
            // gets a 90 s countdown.
            if (RcClient.Instance.Rc.ViewAds.ContainsKey(i + 1))
            {
                secondsLeft = (RcClient.Instance.Rc.ViewAds[i + 1] < System.DateTime.UtcNow) ? 
                    0 : (int)(RcClient.Instance.Rc.ViewAds[i + 1] - System.DateTime.UtcNow).TotalSeconds;
                if (secondsLeft == 0 && nextAdsIndex < 0)
                {
                    nextAdsIndex = i;
                }
            }
            else
            {
                if (nextAdsIndex < 0)
                {
                    nextAdsIndex = i;
                }
            }

            // Every button, the chosen one included, is disabled here; only the chosen one is
            // enabled after the loop.
            m_buttons[i].Disable(secondsLeft);
        }

        if (nextAdsIndex < 0)
        {
            return;
        }

        m_buttons[nextAdsIndex].Enable();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
