/*
 * Asks for an item's slots for one equipment id. A successful reply with m_success stores them in
 * the Rc under the item id before the caller's callback runs, and the callback runs on failure
 * too.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_GetEquipmentSlots : MMO.Common.Operations.Cl2Rc_GetEquipmentSlots
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// The item's equipment slots, kept in Rc.VehicleEquipmentSlots.
		/// </summary>
		public static void SendRequest(Rc rc, int itemId, int equipmentId, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_itemId = itemId;
			handler.Request.m_equipmentId = equipmentId;
			handler.Send(rc.Operations, EType.Cl2Rc_GetEquipmentSlots, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_success)
				{
					// itemId is the method's own argument, captured by the lambda, not a value
					// read back from the response.
					rc.SetEquipmentSlots(itemId, handler.Response.m_slots);
				}
				if (callback != null)
				{
					callback(h, ret);
				}
			});
		}
	}
}
