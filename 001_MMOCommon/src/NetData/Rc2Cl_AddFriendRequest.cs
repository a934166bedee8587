/*
 * Message carrying the sender account id and name for a friend request; the parameterless form
 * gives 0 and an empty name.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

namespace MMO.Common.NetData
{
	public class Rc2Cl_AddFriendRequest : Data
	{
		public int    m_senderAccId;
		public string m_senderName;

		public override EDataType Type => EDataType.Rc2Cl_AddFriendRequest;

		public Rc2Cl_AddFriendRequest() : this(0, "")
		{

        }

		public Rc2Cl_AddFriendRequest(int accId, string name)
		{
			m_senderAccId = accId;
			m_senderName = name;
		}
	}
}
