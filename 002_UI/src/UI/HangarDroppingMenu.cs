/*
 * Drives a hangar drop-down menu that slides in from above and sends its entries to panels,
 * dialogs or an email client. Opening and closing tween the menu's anchored Y between its own
 * height and zero. The two flags make any new open or close a no-op until the running tween
 * completes. A full-screen blocking button is active while the menu is shown and closes it when
 * clicked. Entry handlers open their target through the hangar controller or UIManager and then
 * call OnCloseMenu.
 */
using System;
using DG.Tweening;
using Reseption;
using UI.Hangar.Codex;
using UI.Social;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class HangarDroppingMenu : MonoBehaviour
    {
        public float m_animationTime = .33f;
        public DG.Tweening.Ease m_easeType = DG.Tweening.Ease.InOutCirc;
        
        public HangarController m_hangarController;

        public AccountMainInfoView m_accountPanel;

        public WeekEventController m_weekEventPanel;

        public SocialDlg m_socialPanel;

        public CodexController m_codexController;
        public Transform m_container;

        public Button m_blockingArea;
        public RectTransform m_menu;
        private readonly string Mail = "support@mail.example";

        /// <summary>
        /// Each flag is set when its tween starts and cleared in that tween's OnComplete; the
        /// checks at the top of OnOpenMenu and OnCloseMenu rely on both.
        /// </summary>
        private bool m_opening;
        private bool m_closing;

        public void OnOpenMenu()
        {
            if(m_opening || m_closing)
                return;

            m_opening = true;

            m_blockingArea.gameObject.SetActive(true);
            // Clearing first keeps repeated opens from stacking several close handlers on the
            // blocking button.
            m_blockingArea.onClick.RemoveAllListeners();
            m_blockingArea.onClick.AddListener(OnCloseMenu);

            var height = m_menu.rect.height;
            // Starts the menu one full height above its resting Y of zero; e.g. a 300-unit menu
            // starts at Y 300 and slides down to 0.
            m_menu.anchoredPosition = new Vector2 (m_menu.anchoredPosition.x, height);

            m_menu
                .DOAnchorPosY(0, m_animationTime)
                .SetEase(m_easeType)
                .OnComplete(() =>
                {
                    m_opening = false;
                });
        }

        private void OnCloseMenu()
        {
            if(m_opening || m_closing)
                return;

            m_closing = true;

            m_blockingArea.onClick.RemoveAllListeners();
            m_blockingArea.gameObject.SetActive(false);

            var height = m_menu.rect.height;
            m_menu
                .DOAnchorPosY(height, m_animationTime)
                .SetEase(m_easeType)
                .OnComplete(() =>
                {
                    m_closing = false;
                });
        }

        public void OnOpenNews()
        {
        }

        public void OnOpenChat()
        {
            m_hangarController.SetPanelHeaderName(m_socialPanel.gameObject, LocalizedText.GetText("CHAT"));
            m_hangarController.OpenPanel(m_socialPanel.gameObject);
            OnCloseMenu();
        }

        public void OnAccountSettings()
        {
            m_hangarController.SetPanelHeaderName(m_accountPanel.gameObject, LocalizedText.GetText("ACCOUNT"));
            m_hangarController.OpenPanel(m_accountPanel.gameObject);
            OnCloseMenu();
        }

        public void OnRating()
        {
            // The week event panel goes through UIManager's dialog path with an empty title, not
            // through the hangar panel stack.
            UIManager.Instance().ShowDialog(m_weekEventPanel, "",
                (controller, window) => { controller.Show(window); });
            OnCloseMenu();
        }

        public void OnCodex()
        {
            m_hangarController.SetPanelHeaderName(m_codexController.gameObject, LocalizedText.GetText("CODEX"));
            m_hangarController.OpenPanel(m_codexController.gameObject);
            OnCloseMenu();
        }
        public void OnHelp()
        {
            // The subject carries the device's unique identifier and the body its model and
            // operating system, followed by a fixed prompt line for the user.
            var subject = MyEscapeURL(
                SystemInfo.deviceUniqueIdentifier + " / Tech help");
            var body = MyEscapeURL("Tech help FROM:" + SystemInfo.deviceModel + " " + SystemInfo.operatingSystem +
                               "\n Расскажите нам о Вашей проблеме: ");
            Application.OpenURL("mailto:" + Mail + "?subject=" + subject+ "&body=" + body);
            OnCloseMenu();
        }

        public void OnSettings()
        {
            UIManager.Instance().ShowOptions();
            OnCloseMenu();
        }

        string MyEscapeURL (string url) {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
