/*
 * Int login results: negative values mark failures, 0 normal, 777 admin.
 */
namespace MMO.Common.Operations
{
	public enum ELoginType : int
	{
		eFAULED = -1,
		ePROTOCOL_ERROR = -2,
		eNORMAL = 0,
		eADMIN = 777
	}
}
