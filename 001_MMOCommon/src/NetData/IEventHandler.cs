/*
 * Handler contract that exposes its Data and runs through Exec, reporting success as a bool.
 */
namespace MMO.Common.NetData
{
	public interface IEventHandler
    {
		Data Data { get; }
		bool Exec();
    }
}
