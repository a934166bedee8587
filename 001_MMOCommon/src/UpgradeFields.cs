/*
 * Byte keys: VehicleId 0 and Upgrade 1.
 */
namespace MMO.Common
{
	public enum UpgradeFields : byte
	{
		VehicleId = 0,
		Upgrade = 1,
	}
}
