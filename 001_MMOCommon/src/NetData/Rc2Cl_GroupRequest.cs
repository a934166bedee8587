/*
 * Message carrying an account id and name for a group request; the parameterless form gives 0 and
 * an empty name.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public class Rc2Cl_GroupRequest : Data
	{
		public int    m_accId;
		public string m_name;

		public override EDataType Type => EDataType.Rc2Cl_GroupRequest;

		public Rc2Cl_GroupRequest() : this(0, "")
		{
			
        }

		public Rc2Cl_GroupRequest(int accId, string strName)
		{
			m_accId = accId;
			m_name = strName;
        }
	}
}
