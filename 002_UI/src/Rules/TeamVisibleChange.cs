/*
 * Shows or hides its game object by comparing the local player's team with m_iTeamId each time the
 * rules report a team change.
 */
using System.Collections;

using UnityEngine;

namespace Rules
{
    public class TeamVisibleChange : MonoBehaviour
    {
        public int m_iTeamId;
        public bool m_bVisibleIfFriend;
        public bool m_bVisibleIfEnamy;

        IEnumerator Start()
        {
            // Waits frame by frame until a rules object has registered, then subscribes once.
            while (true)
            {
                if (Core.Game.Instance.Rules == null)
                {
                    yield return null;
                    continue;
                }
                Core.Game.Instance.Rules.onChangeLocalPlayerTeam += OnChangeLocalPlayerTeam;
                break;
            }
        }

        /// <summary>
        /// Unsubscribing here, and not on disable, keeps the handler alive while the object is
        /// hidden, so it can be shown again.
        /// </summary>
        public void OnDestroy()
        {
            if (Core.Game.Instance.Rules != null)
            {
                Core.Game.Instance.Rules.onChangeLocalPlayerTeam -= OnChangeLocalPlayerTeam;
            }
        }

        void OnChangeLocalPlayerTeam()
        {
            // The enemy flag wins when both flags are set, and with neither set the object is left
            // as it is. Example: team id 1, local team 2 and the enemy flag set give an active
            // object.
            if (m_bVisibleIfEnamy)
            {
                gameObject.SetActive(Core.Game.Instance.Rules.LocalPlayer.Item.Team != m_iTeamId);
            }
            else if (m_bVisibleIfFriend)
            {
                gameObject.SetActive(Core.Game.Instance.Rules.LocalPlayer.Item.Team == m_iTeamId);
            }
        }
    }
}
