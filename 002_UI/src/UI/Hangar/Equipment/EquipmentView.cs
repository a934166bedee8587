/*
 * Fills one equipment card from its EquipmentInfo and passes a details request to an action
 * supplied from outside.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Hangar.Equipment
{
    public class EquipmentView : UIView<EquipmentInfo>
    {
        #region Serialized Fields

        public Color m_normalColor = Color.white;

        public Color m_notEnoughtColor = Color.yellow;

        public Text m_name;

        public Image m_background;

        public Image m_icon;

        public Text m_count;

        public Text m_conditionText;

        #endregion

        #region Fields

        private Action<EquipmentInfo> m_showDialogAction;

        #endregion

        #region Methods

        /// <summary>
        /// The name comes from a localization key built from the entry id; the count shows when the
        /// item is available, and the condition text shows when it is not.
        /// </summary>
        public override void SetData(EquipmentInfo data)
        {
            base.SetData(data);

            m_name.text = LocalizedText.GetText("VEHICLE.EQUIPMENT_" + data.EquipmentEntry.id.Value);
            m_background.color = LevelObjects.Factory.Instance.GetEquipmentBackgroundColor(data.m_type);
            m_icon.sprite = LevelObjects.Factory.Instance.GetEquipmentSprite(data.EquipmentEntry);
            m_count.text = data.m_baseCount.ToString();

            m_count.gameObject.SetActive(data.Avaliable);
            m_conditionText.gameObject.SetActive(!data.Avaliable);
        }

        public void SetShowAction(Action<EquipmentInfo> action)
        {
            m_showDialogAction = action;
        }

        /// <summary>
        /// Does nothing until SetShowAction supplies a handler, then passes it the bound data.
        /// </summary>
        public void ShowDialogInfo()
        {
            if (null == m_showDialogAction)
            {
                return;
            }

            m_showDialogAction(m_data);
        }

        #endregion
    }
}
