// Stand-in for the Everyplay SDK (global Everyplay class): not supported, Show does nothing.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public static bool IsSupported()
	{
		return false;
	}

	public static void Show()
	{
	}
}
