/*
 * Drives the language picker. On enable it resolves the stored language, applies it, shows the
 * view that matches it, and wires this button to slide the language list up into view. Choosing a
 * language or tapping the close area slides the list down by its own height. The dialog is hidden
 * when that tween ends.
 */
using DG.Tweening;
using UIViewParts.ScrollRectImpl;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ButtonSelectLanguage : MonoBehaviour
    {
        public LanguageContentView[] m_arLanguages;
      
        public Transform m_selectDlg;
        public RectTransform m_languagesList;
        public Button m_closeArea;

        public float m_showingTime = 0.77f;

        private void OnEnable()
        {	
	        Core.GameSettings.SettingsData data = Core.GameSettings.SettingsDataStorage;

			// A stored value of 0 counts as unset; the system language then picks Russian for the
			// four listed languages and English for any other.
			if (data.m_language == 0)
			{
				ELanguage language = ELanguage.English;
				switch (Application.systemLanguage)
				{
				   case SystemLanguage.Russian:
				   case SystemLanguage.Slovenian:
				   case SystemLanguage.Belarusian:
				   case SystemLanguage.Ukrainian:
					  language = ELanguage.Russian;
					  break;
				}

				data.m_language = (byte) language;
			}

			OnSelectLanguage(data.m_language);

            // Added on each enable and removed in OnDisable, so repeated enabling never stacks
            // listeners.
            GetComponent<Button>().onClick.AddListener(OnShowDlg);
            m_closeArea.onClick.RemoveAllListeners();
            m_closeArea.onClick.AddListener(() =>
           {
              m_languagesList.DOAnchorPosY(-m_languagesList.rect.height, m_showingTime).SetEase(Ease.InOutCirc).OnComplete(()=> m_selectDlg.gameObject.SetActive(false));
           });
        }

        void OnChangeLanguage()
        {
            // Shows only the view whose language equals the current one and hides all the others.
            foreach (LanguageContentView view in m_arLanguages)
            {
                if (LocalizedText.Language == view.m_eName)
                    view.m_view.gameObject.SetActive(true);
                else
                    view.m_view.gameObject.SetActive(false);
            }
        }
        private void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(OnShowDlg);
        }
        void OnShowDlg()
        {
            // Starts the list one full height below its anchor, so the tween to 0 slides it up.
            m_languagesList.anchoredPosition = new Vector2(0, -m_languagesList.rect.height);
            m_selectDlg.gameObject.SetActive(true);
            m_languagesList.DOAnchorPosY(0, m_showingTime).SetEase(Ease.InOutCirc);
        }

        /// <summary>
        /// Also runs from OnEnable, so enabling always starts a slide-down and hides the dialog.
        /// </summary>
        public void OnSelectLanguage(int language)
        {
            LocalizedText.SelectLanguage((ELanguage) language);
            OnChangeLanguage();

            m_languagesList.DOAnchorPosY(-m_languagesList.rect.height, m_showingTime).SetEase(Ease.InOutCirc)
                .OnComplete(() => m_selectDlg.gameObject.SetActive(false));
        }
    }
}
