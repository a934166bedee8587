using UnityEngine;

namespace MMO.Client.Unity.World.Objects
{
	// A scene object with hit points (a team base's flag).
	public class Destroyable : MonoBehaviour
	{
		public int hp;
		public int hpMax;
	}
}
