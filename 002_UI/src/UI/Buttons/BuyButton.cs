/*
 * Sets up a purchase button. The sign of the price chooses the currency, and the click handler
 * checks the player's balance before it runs the purchase action. The text and the handler are
 * applied a frame late through coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class BuyButton : MonoBehaviour
    {
        public Text m_buyText;
        public Image m_coinsIcon;
        public Image m_moneyIcon;
        public Text m_count;

        private Button m_button;

        private void Awake()
        {
            m_button = GetComponent<Button>();
        }

        public void SetBuyText(string text)
        {
            StartCoroutine(DefferedSetBuyText(text));
        }

        private IEnumerator DefferedSetBuyText(string text)
        {
            yield return null;

            m_buyText.text = text;
        }

        /// <summary>
        /// Non-negative counts are priced in coins (Golds) and negative ones in money: -45 shows
        /// the money icon with "45" and needs Money of at least 45.
        /// </summary>
        public void SetPriceAndHandler(int count, UnityAction handler)
        {
            var coinsPrice = count >= 0;
            m_coinsIcon.gameObject.SetActive(coinsPrice);
            m_moneyIcon.gameObject.SetActive(!coinsPrice);
            m_count.text = Mathf.Abs(count).ToString();

            StartCoroutine(SetHandler(count, handler));
        }

        private IEnumerator SetHandler(int count, UnityAction handler)
        {
            // Waits at least one frame, and then until Awake has cached the Button.
            yield return null;

            while (m_button == null)
            {
                yield return null;
            }

			var coinsPrice = count >= 0;

			// Replacing all listeners leaves only the most recent handler attached.
			m_button.onClick.RemoveAllListeners();
            m_button.onClick.AddListener(() =>
            {
				// With too little of the chosen currency, the matching shortage dialog opens and
				// the handler is not run.
				if (coinsPrice && Reseption.RcClient.Instance.Rc.Golds < count)
				{
					UIManager.Instance().ShowDialogOfLackCoins(count);
					return;
				}

				if (!coinsPrice && Reseption.RcClient.Instance.Rc.Money < -count)
				{
					UIManager.Instance().ShowDialogOfLackCubes(-count);
					return;
				}

				handler();
            });
        }
    }
}
