/*
 * Int account kinds with explicit values 0, 777 and 999.
 */
namespace MMO.Common.Operations
{
	public enum EAccountType : int
	{
		eNORMAL = 0,
		eADMIN = 777,
		eCHAT_MODERATOR = 999
	}
}
