/*
 * Cl2Rc_TryMigrate operation. The request sends a byte m_platfromType, a string m_platfromId and a
 * device id. The response returns a success flag, the user's guid and name, and int coins, money,
 * xp and m_userVehicles.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryMigrate : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryMigrate;

        public class Request : OperationData
        {
            public byte m_platfromType;
            public string m_platfromId;
            public string m_deviceId;
        }
        
        public class Response : OperationData
        {
            public bool m_bSuccess;
            public string m_userGuid;
            public string m_userName;
            public int m_userCoins;
            public int m_userMoney;
            public int m_userXp;
            public int m_userVehicles;
        }
    }
}
