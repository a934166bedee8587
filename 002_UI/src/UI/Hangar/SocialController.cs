/*
 * Turns incoming friend and group invitations from the Rc connection into yes/no text dialogs.
 * Both handlers are attached to the RcClient events in Awake and detached in OnDestroy. Choosing
 * yes sends the matching success request back with the inviter's account id. Choosing no runs an
 * empty action, so no reply is sent.
 */
using MMO.Client.Unity.Operations;
using UI.Hangar.Equipment;
using UI.Social;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Hangar
{
    public class SocialController : MonoBehaviour
    {
        /// <summary>
        /// One shared no-op passed as the No callback, so declining just closes the dialog without
        /// sending anything.
        /// </summary>
        private static readonly UnityAction s_emptyAction = () => { };

        private void Awake()
        {
            Reseption.RcClient.Instance.Rc.OnAddFriendRequest += OnAddFriendRequest;
            Reseption.RcClient.Instance.Rc.OnGroupRequest += OnGroupRequest;
        }

        private void OnDestroy()
        {
            Reseption.RcClient.Instance.Rc.OnAddFriendRequest -= OnAddFriendRequest;
            Reseption.RcClient.Instance.Rc.OnGroupRequest -= OnGroupRequest;
        }

        private void OnAddFriendRequest(MMO.Common.NetData.Rc2Cl_AddFriendRequest request)
        {
            // The sender's name comes before the localized message; e.g. a sender named Pilot
            // gives "Pilot " followed by the MSG.ADD_FRIEND text.
            var header = string.Format("{0} {1}", request.m_senderName, LocalizedText.GetText("MSG.ADD_FRIEND"));
            var description = LocalizedText.GetText("BUTTON.ADD_TO_FRIEND") + "?";
            UIManager.Instance().ShowTextDialog(header, description, () =>
            {
                // The lambda captures the request, so the reply goes to the account that sent this
                // invitation even if other invitations arrive meanwhile.
                Cl2Rc_AddFriendSuccess.SendRequest(Reseption.RcClient.Instance.Rc, request.m_senderAccId, null);
            }, LocalizedText.GetText("YES"), s_emptyAction, LocalizedText.GetText("NO"));
        }

        private void OnGroupRequest(MMO.Common.NetData.Rc2Cl_GroupRequest request)
        {
            var header = string.Format("{0} {1}", request.m_name, LocalizedText.GetText("MSG.ADD_TO_GROUP"));
            var description = LocalizedText.GetText("ACCEPT") + "?";
            UIManager.Instance().ShowTextDialog(header, description, () =>
            {
                Cl2Rc_AddToGroupSuccess.SendRequest(Reseption.RcClient.Instance.Rc, request.m_accId, null);
            }, LocalizedText.GetText("YES"), s_emptyAction, LocalizedText.GetText("NO"));
        }
    }
}
