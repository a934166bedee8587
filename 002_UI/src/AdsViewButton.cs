/*
 * A single reward-ad button. While its controller has it enabled, it polls Unity Ads readiness and
 * holds a server token for one ad view. A finished ad sends the token back, and on success it
 * claims the chain reward for this button's chain id. While disabled, it shows a cooldown
 * countdown; when that ends, it notifies listeners and fetches a new token. SetView must run
 * before ShowAds, because the reward request reads the chain data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using MMO.Client.Unity.Operations;
using Reseption;
using MMO.Common;
using Utils;

public class AdsViewButton : MonoBehaviour
{
    private StaticData.ads_chain m_data;

    public Button m_button;
    public Text m_timer;
    public Text m_coins;
    public Text m_money;
    public Transform m_loadingContainer;

    /// <summary>
    /// Raised when the countdown reaches zero; AdsButtonsController uses it to re-evaluate every
    /// button.
    /// </summary>
    public System.Action OnCooldownFinish;

    private string m_token;
    private Coroutine m_timerCor;

    void OnEnable()
    {
        m_loadingContainer.gameObject.SetActive(true);
        // The loading overlay shows on enable and hides after 1.5 s, unless Enable cancels that
        // timer, in which case it stays until the token reply arrives.
        Invoke("HideLoading", 1.5f);
    }

    public void SetView(StaticData.ads_chain data)
    {
        m_data = data;

        m_coins.text = m_data.coins_reward.Value.ToString();
        m_money.text = m_data.money_reward.Value.ToString();
    }

    public void Enable()
    {
        // Polling every 0.2 s makes the button clickable only while a rewarded video is ready, and
        // it overrides the interactable value set just below.
        InvokeRepeating("CheckVideoAvaliable", 0.2f, 0.2f);
        CancelInvoke("HideLoading");

        m_button.interactable = true;

        if (m_timerCor != null)
        {
            StopCoroutine(m_timerCor);
        }

        m_timer.text = string.Empty;

        // The reply stores the token that ShowAds later reports back, and it hides the loading
        // overlay.
        Cl2Rc_StartRevardedAds.SendRequest(RcClient.Instance.Rc, "chain", (IOperationHandler handler, EOpRet ret) => {
            Cl2Rc_StartRevardedAds.Handler responseHandler = (Cl2Rc_StartRevardedAds.Handler)handler;

            m_token = responseHandler.Response.m_token;

            HideLoading();
        });
    }

    public void Disable(int secondsLeft)
    {
        // Stops readiness polling so it cannot make the button clickable during a cooldown.
        CancelInvoke("CheckVideoAvaliable");
        m_button.interactable = false;

        // Zero or less means no cooldown: the timer text is cleared and no countdown starts.
        if (secondsLeft <= 0)
        {
            m_timer.text = string.Empty;
            return;
        }

        if (m_timerCor != null)
        {
            StopCoroutine(m_timerCor);
        }
        m_timerCor = StartCoroutine(UpdateTimer(secondsLeft));
    }

    private IEnumerator UpdateTimer(int secondsLeft)
    {
        int time = secondsLeft;

        // Example: 3 shows "3", "2", "1" through TimeUtils.Time2Str, one second apart, and ends
        // after about three seconds.
        while (time > 0)
        {
            m_timer.text = TimeUtils.Time2Str(time);
            time--;

            yield return new WaitForSeconds(1);
        }

        m_timer.text = string.Empty;
        m_button.interactable = true;

        // Listeners run before the new token request below, and the controller's UpdateViews may
        // call Enable or Disable on this same button from here.
        if (OnCooldownFinish != null)
        {
            OnCooldownFinish();
        }

        Cl2Rc_StartRevardedAds.SendRequest(RcClient.Instance.Rc, 
            "chain",
            
            (IOperationHandler handler, EOpRet ret) => {
                Cl2Rc_StartRevardedAds.Handler responseHandler = (Cl2Rc_StartRevardedAds.Handler)handler;

                m_token = responseHandler.Response.m_token;
            });
    }

    public void ShowAds()
    {
        if (Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            // Only a Finished result reports the view to the server; any other result sends
            // nothing and keeps the current token.
            options.resultCallback = sr => 
            {
                if (sr == ShowResult.Finished)
                {
                    GoogleAnalytics.Client.SendEventHit("Ads", "UnityAds", "Finished");

                    Cl2Rc_FinishRevardedAds.SendRequest(
                    RcClient.Instance.Rc, m_token, true, Rc_OnFinishRevardedAds);}
                        
                
            };

            GoogleAnalytics.Client.SendEventHit("Ads", "UnityAds", "Start");
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void Rc_OnFinishRevardedAds(IOperationHandler handler, EOpRet opRet)
    {
        Cl2Rc_FinishRevardedAds.Handler responseHandler = (Cl2Rc_FinishRevardedAds.Handler)handler;

        // The reward is claimed only if the server accepted the token.
        if (!responseHandler.Response.m_bSuccess)
        {
            return;
        }

        // The process indicator shown here is hidden in the award reply, whatever the reply's
        // result.
        UI.UIManager.Instance().ShowProcess();
        Cl2Rc_TryToGetChainAward.SendRequest(
            Reseption.RcClient.Instance.Rc, 
            m_data.id.Value,
            (operationHandler, ret) => {
                UI.UIManager.Instance().HideProcess();
            });
    }

    private void HideLoading()
    {
        m_loadingContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives the current token back as not watched whenever the button is disabled, with no
    /// result callback.
    /// </summary>
    void OnDisable()
    {
        if (!string.IsNullOrEmpty(m_token))
        {
            Cl2Rc_FinishRevardedAds.SendRequest(
                RcClient.Instance.Rc, m_token, false, null);
        }
    }

    private void CheckVideoAvaliable()
    {
        m_button.interactable = (Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"));
    }
}
