/*
 * Asks to change one equipment slot of an item, then stores the returned slots in the Rc on
 * success before calling back.
 */
using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryToChangeSlot : MMO.Common.Operations.Cl2Rc_TryToChangeSlot
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// Puts equipmentId (-1: none) into the item's slot slotNumber (from 1); the item's new
		/// slots are kept in Rc.VehicleEquipmentSlots.
		/// </summary>
		public static void SendRequest(Rc rc, string type, int equipmentId, int slotNumber, int itemId, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_type = type;
			// The vehicle id is not a parameter: the Rc derives it from itemId when the request is
			// built.
			handler.Request.m_vehicleId = rc.VehicleIdOf(itemId);
			handler.Request.m_equipmentId = equipmentId;
			handler.Request.m_slotNumber = slotNumber;
			handler.Request.m_itemId = itemId;
			handler.Send(rc.Operations, EType.Cl2Rc_TryToChangeSlot, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_success)
				{
					// Slots are stored only when both the return code and m_success say yes;
					// otherwise the Rc keeps its old slots.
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
