using System;

using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryToBuySlot : MMO.Common.Operations.Cl2Rc_TryToBuySlot
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// Buys one more slot of set type for the item's equipment set id; the item's new slots
		/// are kept in Rc.VehicleEquipmentSlots.
		/// </summary>
		public static void SendRequest(Rc rc, string type, int id, int itemId, Action<IOperationHandler, EOpRet> callback)
		{
			Handler handler = new Handler();
			handler.Request.m_type = type;
			handler.Request.m_id = id;
			handler.Request.m_itemId = itemId;
			handler.Send(rc.Operations, EType.Cl2Rc_TryToBuySlot, (h, ret) =>
			{
				if (ret == EOpRet.SUCCESS && handler.Response.m_success)
				{
					rc.SetMoney(handler.Response.m_money, handler.Response.m_gold);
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
