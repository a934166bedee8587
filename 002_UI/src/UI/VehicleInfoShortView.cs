/*
 * Shows a vehicle's name, level, vehicle sprite and class sprite from its static data. Name and
 * level are set through SafeSetData, while both images are assigned directly from the factory.
 */
using UI.Hangar.Arsenal;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class VehicleInfoShortView : UIView<StaticData.vehicle>
    {
        public Text m_name;
        public Text m_level;
        public Image m_vehicle;
        public Image m_class;

        public override void SetData(StaticData.vehicle data)
        {
            base.SetData(data);

            SafeSetData(m_name, nameText =>
            {
                nameText.text = data.name.Value;
            });

            SafeSetData(m_level, levelText =>
            {
                var levelWord = LocalizedText.GetText("LABLE.VEHICLE_LIST.LEVEL");
                // e.g. level 3 with the level word "Level" shows "3 level".
                levelText.text = data.level.Value.ToString() + " " + levelWord.ToLower();
            });
            m_vehicle.sprite = LevelObjects.Factory.Instance.GetVehicleSprite(data);
            m_class.sprite = LevelObjects.Factory.Instance.GetVehicleClassSprite(data);
        }
    }
}
