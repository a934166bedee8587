/*
 * EnterToWorld operation. The request sends an account id and type with a token. The response
 * returns an item id, a start position, a world name, two corner points and tile dimensions.
 */
namespace MMO.Common.Operations
{
    public class EnterToWorld : BaseOperation
    {
        public override EType OpType => EType.EnterToWorld;

        public class Request : OperationData
        {
            public int    m_iAccountId;
            public int    m_iAccountType;
            public string m_strToken;
        }

        public class Response : OperationData
        {
            public string m_itemId;
            public float m_fPositionX;
            public float m_fPositionY;
            public float m_fPositionZ;
            public string m_strWorldName;
            
            /// <summary>
            /// World bounds arrive as bottom-right and top-left corners, each split into separate
            /// x, y and z floats.
            /// </summary>
            public float m_fBottomRightX;
            public float m_fBottomRightY;
            public float m_fBottomRightZ;
            
            public float m_fTopLeftX;
            public float m_fTopLeftY;
            public float m_fTopLeftZ;
            
            public float m_fTileDimensionsX;
            public float m_fTileDimensionsY;
            public float m_fTileDimensionsZ;
        }
    }
}
