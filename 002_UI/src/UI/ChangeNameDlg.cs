/*
 * Runs the rename dialog: it checks the typed name locally, sends a rename request to the server
 * and reacts to the error code that comes back. A current name that does not start with '?' marks
 * a paid rename, which shows the price and checks the money balance first. While a request is
 * pending, the input and buttons are locked and the process indicator is shown; the result
 * callback re-runs OnEnable to unlock them. Setup must be called with the hosting window before a
 * successful result arrives, because that result closes the window.
 */
using MMO.Client.Unity.Operations;
using MMO.Common;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ChangeNameDlg : MonoBehaviour
    {
        public Text m_errorInvalidName;
        public Text m_errorMinSym;
        public InputField m_input;
	    public Button m_buttonOk;
		public Button m_buttonCancel;
		public Transform m_priceContainer;

		/// <summary>
		/// Money cost of a paid rename, compared with Rc.Money in OnPressOk.
		/// </summary>
		[HideInInspector] public int m_changeNamePrice = 45;
        
		private bool m_bIsSecondChange;
        private string m_name;

	    private ModalWindow m_window;

        private void OnEnable()
        {
			// Once set, this flag stays true for the life of the component.
			if (RcClient.Instance.Rc.UserName[0] != '?')
			{
				m_bIsSecondChange = true;
			}

	        m_priceContainer.gameObject.SetActive(m_bIsSecondChange);
			m_errorInvalidName.gameObject.SetActive(false);
	        m_input.gameObject.SetActive(true);
			m_buttonOk.gameObject.SetActive(true);
			m_buttonCancel.gameObject.SetActive(true);
			m_input.interactable = true;
		}

	    public void Setup(ModalWindow window)
	    {
			m_buttonCancel.onClick.RemoveAllListeners();
			m_buttonCancel.onClick.AddListener(window.Close);
		    m_window = window;
		}

        public void OnPressOk()
        {
	        // The balance check comes before validation, so a short balance opens the shortage
	        // dialog even when the name is invalid.
	        if (m_bIsSecondChange && RcClient.Instance.Rc.Money < m_changeNamePrice)
	        {
		        UIManager.Instance().ShowDialogOfLackCubes(m_changeNamePrice);
		        return;
	        }
			
			if (IsValidName(m_input.text))
            {
				m_buttonOk.gameObject.SetActive(false);
				m_buttonCancel.gameObject.SetActive(false);

				m_input.interactable = false;
                m_errorMinSym.gameObject.SetActive(false);

                UIManager.Instance().ShowProcess();

                // Kept so that a success reply from the server stores the exact name that was
                // sent.
                m_name = m_input.text;
                Cl2Rc_TryChangeName.SendRequest(RcClient.Instance.Rc, m_input.text, OnTryChangeNameResult);
            }
			else
            {
                m_errorInvalidName.gameObject.SetActive(false);
                m_errorMinSym.gameObject.SetActive(true);
            }
        }

        private void OnTryChangeNameResult(IOperationHandler handler, EOpRet opRet)
        {
			OnEnable();
            UIManager.Instance().HideProcess();
            var localHandler = (Cl2Rc_TryChangeName.Handler)handler;
            // Code 0 stores the new name and closes the window, 1 hides the invalid-name label and
            // 2 shows it; any other code only leaves the dialog unlocked.
            switch (localHandler.Response.m_iErrorCode)
            {
                case 0:
                    RcClient.Instance.Rc.UserName = m_name;
					m_window.Close();
					break;
                case 1:
                    m_errorInvalidName.gameObject.SetActive(false);
					break;
                case 2:
                    m_errorInvalidName.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Accepts 1 to 12 characters with none of the listed quote, slash, punctuation or null
        /// characters: "Bob.Smith" fails on the dot, and a 13-letter name fails on length.
        /// </summary>
        private bool IsValidName(string strName)
	    {
		    if (strName == string.Empty)
		    {
			    return false;
		    }

		    if (strName.Length > 12)
		    {
			    return false;
		    }

		    foreach (char c in strName)
		    {
				switch (c)
				{
					case '\'':  //'
						return false;
					case '\0':  // null
						return false;
					case '\\':  // \
						return false;
					case '/':   // /
						return false;
					case '"':   // "
						return false;
					case '`':   // `
						return false;
					case ',':   // ,
						return false;
					case '.':   // .
						return false;
					case '|':   // |
						return false;
				}
			}

		    return true;
		}
    }
}
