/*
 * Displays one upgradable characteristic as a level, a name with its value and an animated fill
 * bar whose fraction comes from the upgrade manager. One UpdateView overload shows the current
 * value only. The other shows a second bar and "+N" text as an upgrade preview, which
 * HideAdditiveInfo removes. Select recolours the current bar to mark a selection or the maximum.
 */
using System.Collections;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Arsenal
{
    public class CharacteristicView : MonoBehaviour
    {
        public Image m_currentValueImage;
        public Text m_levelText;
        public Text m_nameValueText;

        public Text m_updageValueText;
        public Image m_upgradeValueImage;

        public Color m_normalCurrentValueColor;
        public Color m_selectedCurrentValueColor;
        public Color m_fullCurrentValueColor;

        static readonly float s_fillTime = 0.33f;

        /// <summary>
        /// The preview parts start hidden and both bars start empty, so the first fill animation
        /// begins from zero.
        /// </summary>
        void Awake()
        {
            if (m_upgradeValueImage != null)
            {
                m_upgradeValueImage.gameObject.SetActive(false);
                m_upgradeValueImage.fillAmount = 0f;
            }

            if (m_updageValueText != null)
            {
                m_updageValueText.gameObject.SetActive(false);
            }

            if (m_currentValueImage != null)
            {
                m_currentValueImage.fillAmount = 0f;
            }
        }

        public void UpdateView(int level, EUpgradeType upgradeType, int currentValue)
        {
            HideAdditiveInfo();
            // The level is normalised before display, so a negative input never shows as is.
            level = CheckLevelInProgress(level);

            m_levelText.text = level.ToString();

            float calcedFill = CalcUpgradeFill(upgradeType, currentValue);
            // The bar animates from zero on every call, even when the value has not changed.
            StartCoroutine(FillAnimation(m_currentValueImage, calcedFill));

            m_nameValueText.text = GetText(upgradeType, currentValue);
        }

        public void UpdateView(int level, EUpgradeType upgradeType, int currentValue, int additiveValue)
        {
            // This overload assumes both preview references are set, unlike Awake and
            // HideAdditiveInfo, which check them for null.
            m_upgradeValueImage.gameObject.SetActive(true);
            m_updageValueText.gameObject.SetActive(true);

            m_currentValueImage.color = m_normalCurrentValueColor;

            level = CheckLevelInProgress(level);

            m_levelText.text = level.ToString();
            m_updageValueText.text = "+" + additiveValue;

            // The preview bar is filled from currentValue plus 0.05, capped at 1: 0.6 gives 0.65
            // and 0.98 gives 1. The current bar is not refilled by this overload.
            float upgradeFill = CalcUpgradeFill(upgradeType, currentValue);

            upgradeFill = Mathf.Clamp01(upgradeFill + 0.05f);
            StartCoroutine(FillAnimation(m_upgradeValueImage, upgradeFill));

            m_nameValueText.text = GetText(upgradeType, currentValue);
        }

        public void HideAdditiveInfo()
        {
            if (m_upgradeValueImage != null)
            {
                m_upgradeValueImage.gameObject.SetActive(false);
            }

            if (m_updageValueText != null)
            {
                m_updageValueText.gameObject.SetActive(false);
            }

            m_currentValueImage.color = m_normalCurrentValueColor;
        }

        public void Select(bool isMax)
        {
            // isMax picks the full colour, otherwise the selected colour; HideAdditiveInfo and the
            // preview overload reset it to the normal colour.
            m_currentValueImage.color = isMax ? m_fullCurrentValueColor : m_selectedCurrentValueColor;
        }

        private float CalcUpgradeFill(EUpgradeType upgradeType, int currentValue)
        {
            // The result is used directly as an Image fillAmount.
            return Rc.Instance.UpgradeManager.CalcPercentageOfCharacteristic(upgradeType, currentValue);
        }

        private IEnumerator FillAnimation(Image progressImage, float finalValue)
        {
            // Each run restarts from an empty bar; SmoothStep eases from 0 toward finalValue over
            // s_fillTime, which is 0.33 s.
            progressImage.fillAmount = 0f;

            float elapsed = 0;
            while (elapsed < s_fillTime)
            {
                progressImage.fillAmount = Mathf.SmoothStep(0, finalValue, elapsed / s_fillTime);
                elapsed += Time.smoothDeltaTime;
                yield return null;
            }
        }

        private string GetText(EUpgradeType upgradeType, int currentValue)
        {
            return UpgradesController.GetUpgradeName(upgradeType) + " " + currentValue;
        }

        private int CheckLevelInProgress(int level)
        {
            // A negative level maps to its magnitude minus one: -4 becomes 3 and -1 becomes 0.
            // Zero and positive levels pass through unchanged.
            if (level < 0)
            {
                level = Mathf.Abs(level) - 1;
            }

            return level;
        }
    }
}
