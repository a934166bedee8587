/*
 * Byte upgrade parts with implicit values: tower 0 to engine 3.
 */
namespace MMO.Common.Operations
{
    public enum EUpgradeType : byte
    {
		eTOWER = 0,
		eCANNON,
		eARMOR,
		eENGINE
    }
}
