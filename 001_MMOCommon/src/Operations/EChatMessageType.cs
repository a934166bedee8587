/*
 * Byte chat kinds with implicit numbering: eGLOBAL 0, ePRIVATE 1.
 */
namespace MMO.Common.Operations
{
	public enum EChatMessageType : byte
	{
		eGLOBAL = 0,
		ePRIVATE,
	}
}
