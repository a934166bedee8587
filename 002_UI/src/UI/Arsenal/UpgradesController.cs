using System;
using MMO.Common.Operations;
using UnityEngine;

namespace UI.Arsenal
{
	/// <summary>
	/// Upgrades panel of the hangar.
	/// </summary>
	public class UpgradesController : MonoBehaviour
	{
		/// <summary>
		/// Localized name of an upgrade, text key "UPGRADE." + the type's name (e.g. UPGRADE.eARMOR).
		/// </summary>
		public static string GetUpgradeName(EUpgradeType upgradeType)
		{
			return LocalizedText.GetText("UPGRADE." + Enum.GetName(typeof(EUpgradeType), upgradeType));
		}
	}
}
