using UnityEngine;

namespace UI.Hangar
{
	/// <summary>
	/// Shop panel of the hangar.
	/// </summary>
	public class ShopPanel : MonoBehaviour
	{
		/// <summary>
		/// Category the shop opens on ("coins" or "money").
		/// </summary>
		public static string s_currentCategory;
	}
}
