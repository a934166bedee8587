using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
	/// <summary>
	/// The account's vehicle upgrades and what they make of the characteristics.
	/// </summary>
	public class UpgradeManager
	{
		/// <summary>How far (0..1) currentValue goes towards the characteristic's maximum.</summary>
		public float CalcPercentageOfCharacteristic(EUpgradeType upgradeType, int currentValue)
		{
			throw new System.NotImplementedException();
		}
	}
}
