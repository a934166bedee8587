/*
 * Rc's reseption connection state; CS_DISCONNECTED, the default, holds before Init.
 */
namespace MMO.Client.Unity.Reseption
{
	public enum ERcConnectState
	{
		CS_DISCONNECTED,
		CS_CONNECTING,
		CS_CONNECTED,
	}
}
