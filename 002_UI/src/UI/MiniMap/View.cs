using UnityEngine;

namespace UI.MiniMap
{
	/// <summary>
	/// The battle's mini map; shows the map for the local player's team.
	/// </summary>
	public class View : MonoBehaviour
	{
		public int Team { get; private set; }

		public void SetTeam(int team)
		{
			Team = team;
		}
	}
}
