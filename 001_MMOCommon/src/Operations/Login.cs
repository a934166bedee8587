/*
 * Login operation plus the SItemInfo record. The request carries a guid, login and password
 * strings, device id and info, an int version, a byte login source and a protocol string. The
 * response returns account ids and token, currencies, a name, and vehicle, equipment, friend and
 * task maps, along with several timers.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    /// <summary>
    /// Serializable per-vehicle record; the four upgrade levels are sbytes, so each one lies in
    /// -128 to 127.
    /// </summary>
    [System.Serializable]
    public class SItemInfo
    {
        public int m_vehicleId;
        public int m_equipmentId;
        public sbyte m_upgradeArmor;
        public sbyte m_upgradeTower;
        public sbyte m_upgradeGun;
        public sbyte m_upgradeEngine;
    }
    
    public class Login : BaseOperation
    {
        public override EType OpType { get { return EType.Login; } }
        
        /// <summary>
        /// Members take implicit values 0 to 4, which fit the byte m_loginFrom; reordering them
        /// changes every number. FROM_NONE is a device login with no outside account.
        /// </summary>
        public enum ELoginFrom
        {
            GOOGLE_PLAY,
            GAME_CENTER,
            PASSWORD,
            PASSWORD_REGISTRATION,
            FROM_NONE,
        }

        /// <summary>
        /// Copied into each new Request by the m_protocol initializer, so changing it changes what
        /// every Request carries by default.
        /// </summary>
        public static readonly string PROTOCOL_ID = "1025";

        public class Request : OperationData
        {
            public string m_guid;
            public string m_strLogin;
            public string m_strPassword;
            public string m_deviceId;
            public string m_deviceInfo;
            public int    m_version;
            public byte   m_loginFrom;
            public string m_protocol = PROTOCOL_ID;
        }

        public class Response : OperationData
        {
            public ELoginType m_eLoginType;
            public int m_iAccontId;
            public string m_strConnectionToken;
            public int m_iMoney;
            public int m_iGolds;
            public string m_strUserName;
            /// <summary>
            /// Vehicle values are typed object, so whoever reads an entry has to cast it to the
            /// type the sender put there.
            /// </summary>
            public Dictionary<int, object> m_vehicles;
            public Dictionary<int, int> m_equipments;
            public Dictionary<int, int> m_viewAds;
            /// <summary>
            /// Friends come as two int-keyed maps, one holding names and one holding bool states.
            /// </summary>
            public Dictionary<int, string> m_friends;
            public Dictionary<int, bool> m_friendsStates;
            public int m_xp;
            public int m_iAccountType;
            public int m_iChatBannedMinutesTime;
            public int m_lastPickupedGift;
            public string m_lastPickupGiftTime;
            public float m_minutesLeftToPickupGift;
            public Dictionary<byte, int> m_upgradeInfo;
            public int[] m_vehicleSlots;
            public int m_vipSecondsLeft;
            public Dictionary<int, int> m_tasks;
            public int[] m_doneTasks;
            public int m_taskSecondsLeft;
        }
    }
}
