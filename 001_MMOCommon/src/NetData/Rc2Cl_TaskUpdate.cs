/*
 * Message pairing a task id with its progress value; both default to 0.
 */
using System;

using MMO.Common.Operations;

namespace MMO.Common.NetData
{
	public class Rc2Cl_TaskUpdate : Data
	{
		public int m_id;
		public int m_progress;

		public override EDataType Type => EDataType.Rc2Cl_TaskUpdate;

		public Rc2Cl_TaskUpdate() : this(0, 0)
		{
			
		}

		public Rc2Cl_TaskUpdate(int id, int progress)
		{
			m_id = id;
			m_progress = progress;
		}
	}
}
