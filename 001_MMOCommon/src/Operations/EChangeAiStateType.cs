/*
 * Byte values with implicit numbering: eSERVER 0, eCLIENT 1.
 */
namespace MMO.Common.Operations
{
	public enum EChangeAiStateType : byte
	{
		eSERVER = 0,
		eCLIENT
	}
}
