/*
 * Plain data holder for a vehicle's name, description, class and level.
 */
namespace Data
{
	public class VehicleDataInfo
	{
		public string m_name;
        public string m_description;
        public string m_class;
        public int m_level;
	}
}
