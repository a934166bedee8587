/*
 * Byte key 254 labelled OperationId, used in operation data.
 */
namespace MMO.Common
{
	public enum OperationEnvData : byte
	{
		OperationId = 254,
	}
}
