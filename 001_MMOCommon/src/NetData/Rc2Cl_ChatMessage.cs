/*
 * Chat message carrying its type byte, channel, sender name, text, message id, time, account type
 * and sender account id.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public class Rc2Cl_ChatMessage : Data
	{
		public byte   m_messageType;//EChatMessageType
		public int    m_channelId;
		public string m_name;
		public string m_message;
		public int    m_messageId;
		/// <summary>
		/// The time is held as an int; nothing here fixes its unit or origin.
		/// </summary>
		public int    m_time;
		public int    m_accountType;
		public int    m_messagerAccId;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_ChatMessage;
			}
		}

		/// <summary>
		/// The parameterless form zeroes every number and leaves the name and text empty.
		/// </summary>
		public Rc2Cl_ChatMessage() : this(0, 0, "", "", 0, 0, 0, 0)
		{
			
		}

		public Rc2Cl_ChatMessage(byte type, int channel, string name, string message, int iMessageId, int time, int accType, int messagerAccId)
		{
			m_messageType = type;
			m_channelId = channel;
			m_name = name;
			m_message = message;
			m_messageId = iMessageId;
			m_time = time;
			m_accountType = accType;
			m_messagerAccId = messagerAccId;
        }
	}
}
