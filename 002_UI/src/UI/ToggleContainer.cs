using System;
using UI.Extensions;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// A group of child elements switched on or off together. The caller's action does the
	/// switching (fade, move) on each child's component of type T, for the state it asks for.
	/// </summary>
	public class ToggleContainer : MonoBehaviour
	{
		public void Toggle<T>(bool on, Action<T> action) where T : Component
		{
			transform.SafeForEach(action);
		}

		public void TurnOn<T>(Action<T> action) where T : Component
		{
			Toggle(true, action);
		}

		public void TurnOff<T>(Action<T> action) where T : Component
		{
			Toggle(false, action);
		}
	}
}
