/*
 * Byte codes that tag each kind of network Data message. Each Data subclass in this namespace
 * returns one of these codes from its Type override.
 */
namespace MMO.Common.NetData
{
	public enum EDataType : byte
	{
		/// <summary>
		/// Every value is set explicitly, from 0 to 32, so inserting or reordering members leaves
		/// existing codes unchanged; each number has to stay unique.
		/// </summary>
		NewObjectInVisibleArea = 0,
		ItemDestroyed = 1,
		ItemSubscribed = 2,
		ItemUnsubscribed = 3,
		WorldExited = 4,
		ItemMoved = 5,
		ItemLookToPoint = 6,
		ItemChangeState = 7,
		ItemTeleport = 8,
		ItemProperties = 9,
		ItemPropertiesChanged = 10,
		SceneObjectReplication = 11,
		SceneObjectEvent = 12,
		CreateInteractor = 13,
		DestroyInteractor = 14,
		Rc2Sv_AddPlayer = 15,
		Rc2Cl_JoinGame = 16,
		GameEnd = 17,
		Cl2Rc_StartRevardedAds = 18,
		Cl2Rc_FinishRevardedAds = 19,
		Rc2Sv_CreateWorld = 20,
		Rc2Cl_StartSale = 21,

		Rc2Cmd_Message = 22,

		Rc2Cl_ChatMessage = 23,

		Rc2Cl_AddFriendRequest = 24,
		Rc2Cl_ChangeFriendState = 25,
		Rc2Cl_ChangeGroupState = 26,
		Rc2Cl_GroupRequest = 27,
		Rc2Cl_RemoveFriend = 28,
		
		Sv2Cl_SpentMoney = 29,
		Rc2Cl_ChangeItemUpgrade = 30,
		
		Sv2Cl_DamagedTargets = 31,
		
		Rc2Cl_TaskUpdate = 32,
	}
}
