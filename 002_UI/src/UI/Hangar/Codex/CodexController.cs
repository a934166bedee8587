using UnityEngine;

namespace UI.Hangar.Codex
{
	/// <summary>
	/// Codex panel of the hangar menu.
	/// </summary>
	public class CodexController : MonoBehaviour
	{
	}
}
