/*
 * Int upgrade results: eOK 0, then failure codes 1 to 3.
 */
namespace MMO.Common.Operations
{
    public enum EUpgradeRetCode : int
    {
        eOK = 0,
		eNO_MONEY,
		eOTHER_UPGRADE,
		eINVALID_DATA
    }
}
