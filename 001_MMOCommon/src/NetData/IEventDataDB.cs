/*
 * Maps an EDataType code to an IEventHandler.
 */
namespace MMO.Common.NetData
{
	public interface IEventDataDb
	{
		IEventHandler Instance(EDataType type);
	}
}
