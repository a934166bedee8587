/*
 * Message pairing a sale token with a vehicle id; the parameterless form gives an empty token and
 * 0.
 */
using System;

using MMO.Common;
using MMO.Common.NetData;

namespace MMO.Common.NetData
{
	public class Rc2Cl_StartSale : Data
	{
		public string m_saleToken;
		public int    m_vehicleId;

		public override EDataType Type
		{
			get
			{
				return EDataType.Rc2Cl_StartSale;
			}
		}

		public Rc2Cl_StartSale() : this("", 0)
		{
			
        }

		public Rc2Cl_StartSale(string token, int vehicleId)
		{
			m_saleToken = token;
			m_vehicleId = vehicleId;
        }
	}
}
