/*
 * Opens the device's mail client with a support email. The subject starts with the device
 * identifier, and the body appends the device model and operating system.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    [RequireComponent(typeof(Button))]
    public class Support : MonoBehaviour
    {
        public string m_strSubject;
        public string m_strBody;

        public readonly string Mail = "support@game-support.example";

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClick);
        }

        private void OnClick()
        {
            var subject = MyEscapeURL(SystemInfo.deviceUniqueIdentifier + " / " + m_strSubject);
            var body = MyEscapeURL(m_strBody + " FROM:" + SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + "\n Расскажите нам о Вашей проблеме: ");
            Application.OpenURL("mailto:" + Mail + "?subject=" + subject + "&body=" + body);
        }

        private string MyEscapeURL (string url)
        {
            return WWW.EscapeURL (url).Replace ("+","%20");
        }
    }
}
