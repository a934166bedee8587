/*
 * Message with no constructor of its own; its fields stay zero until set, for example with an
 * object initializer.
 */
namespace MMO.Common.NetData
{
	public class NewObjectInVisibleArea : Data
	{
		public int m_iGuid;
		public int m_iDbId;
		public float m_fPositionX;
		public float m_fPositionY;
		public float m_fPositionZ;
		public float m_fRotation;

		public override EDataType Type
		{
			get
			{
				return EDataType.NewObjectInVisibleArea;
			}
		}
	}
}
