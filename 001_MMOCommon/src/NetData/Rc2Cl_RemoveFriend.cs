/*
 * Message carrying a single friend id in m_id; the parameterless form sets it to 0.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public class Rc2Cl_RemoveFriend : Data
	{
		public int m_id;

		public override EDataType Type => EDataType.Rc2Cl_RemoveFriend;

		public Rc2Cl_RemoveFriend() : this(0)
		{
			
        }

		public Rc2Cl_RemoveFriend(int friendId)
		{
			m_id = friendId;
        }
	}
}
