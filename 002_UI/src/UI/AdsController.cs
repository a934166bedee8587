/*
 * Slides an ads button onto the screen when a rewarded video can be shown. Start parks the button
 * at the zero anchored position and runs ShowAdsStock, which asks the server for a token and polls
 * until it arrives. If the token arrives and a rewarded video is ready, the button tweens to the
 * position recorded in Awake. After that first tween completes, CheckForVideo runs every frame and
 * moves the button in or out as video readiness changes. The m_moving flag is shared by the tweens
 * and that loop, so a new tween starts only after the previous one has finished.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Managers;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using UI;
using UnityEngine.Advertisements;
using UnityEngine;

namespace UI
{
    public class AdsController : MonoBehaviour
    {

        public RectTransform m_adsButton;
        public float m_animationTime = 1.33f;
        public Ease m_easeType = Ease.InOutBack;

        private Vector2 m_startPosition;

        private bool m_moving;

        private void Awake()
        {
            // Awake runs before Start, so this captures the position set in the editor before
            // Start moves the button to zero.
            m_startPosition = m_adsButton.anchoredPosition;
        }

        private void Start()
        {
            m_adsButton.anchoredPosition = Vector2.zero;
            StartCoroutine(ShowAdsStock());
        }

        private IEnumerator ShowAdsStock()
        {
            var token = string.Empty;
            // The callback writes into the local token, which the loop below polls; the token
            // stays empty if the response fails or never comes.
            Cl2Rc_StartRevardedAds.SendRequest(Reseption.RcClient.Instance.Rc, "chain", (handler, ret) =>
            {
                var h = handler as Cl2Rc_StartRevardedAds.Handler;
                if (h != null && h.Response.m_bSuccess)
                {
                    token = h.Response.m_token;
                }
            });

            // The loop runs while triesLeft >= 0, so it waits up to 11 times 1.1 s (about 12.1 s):
            // 10 becomes 9 on the first pass, and the pass that starts at 0 is the last.
            var triesLeft = 10;
            while (triesLeft >= 0)
            {
                triesLeft--;
                yield return new WaitForSeconds(1.1f);
                if (!string.IsNullOrEmpty(token))
                {
                    break;
                }
            }

            // With no token in time, the button stays hidden and CheckForVideo is never started.
            if (string.IsNullOrEmpty(token))
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);

            var videoIsReady = Advertisement.isSupported && Advertisement.IsReady("rewardedVideo");
            if (videoIsReady)
            {
                m_moving = true;
                m_adsButton.DOAnchorPos(m_startPosition, m_animationTime).SetEase(m_easeType).OnComplete(
                    () =>
                    {
                        m_moving = false;
                        // The readiness loop starts only after the first slide-in ends, so it
                        // never races the opening tween.
                        StartCoroutine(CheckForVideo());
                    });
            }

        }

        private IEnumerator CheckForVideo()
        {
            while (true)
            {
                // While a tween is running, this frame is skipped, so two tweens never act on the
                // button at once.
                if (m_moving)
                {
                    yield return null;
                    continue;
                }

                var videoIsReady = Advertisement.isSupported && Advertisement.IsReady("rewardedVideo");
                // Already where the video's state puts it: nothing to move.
                if (m_adsButton.anchoredPosition == (videoIsReady ? m_startPosition : Vector2.zero))
                {
                    yield return null;
                    continue;
                }
                m_moving = true;

                if (videoIsReady)
                {
                    m_adsButton.DOAnchorPos(m_startPosition, m_animationTime).SetEase(m_easeType).OnComplete(() =>
                    {
                        m_moving = false;
                    });
                }
                else
                {
                    m_adsButton.DOAnchorPos(Vector2.zero, m_animationTime).SetEase(m_easeType).OnComplete(() =>
                    {
                        m_moving = false;
                    });
                }

                yield return null;
            }
        }
    }
}
