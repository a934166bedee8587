/*
 * Defines byte group-state commands, numbered 0 to 6, and a message that pairs an account id and
 * name with one of those commands.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public enum EGroupStateCommand : byte
	{		
		eCREATE_GROUP = 0,
		eDELETE_GROUP = 1,
		eADD_MEMBER = 2,
		eREMOVE_MEMBER = 3,
		eREADY = 4,
		eNOT_READY = 5,
		eSTART_LOBBY = 6
	}

	public class Rc2Cl_ChangeGroupState : Data
	{
		public int m_accId;
		public byte m_state;
		public string m_name;

		public override EDataType Type => EDataType.Rc2Cl_ChangeGroupState;

		/// <summary>
		/// Defaults to eNOT_READY, which is stored as the byte 5.
		/// </summary>
		public Rc2Cl_ChangeGroupState() : this(0,EGroupStateCommand.eNOT_READY, "")
		{
			
        }

		public Rc2Cl_ChangeGroupState(int accId, EGroupStateCommand eState, string strName)
		{
			m_accId = accId;
			// The command travels as a raw byte, so readers cast m_state back to
			// EGroupStateCommand.
			m_state = (byte)eState;
			m_name = strName;
        }
	}
}
