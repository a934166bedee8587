/*
 * Int states with implicit values: eOPEN 0, eCLOSE 1.
 */
namespace MMO.Common.Operations
{
	public enum EBalansingState : int
	{
		eOPEN = 0,
		eCLOSE
	}
}
