/*
 * Game is a ScriptableObject singleton that owns the network session. Init builds a NetGame that
 * uses this object as its listener, plus a UDP Peer; OnUpdate pumps the session and EndGame
 * disconnects and drops both. As the listener, it turns network items into pooled or instantiated
 * Unity objects, tracks a local kill streak for an achievement, and passes connection, death, kill
 * and game-end events to UI code through public Action fields. GameSettings supplies default
 * network settings and static helpers that read, save and apply options stored under the key
 * "OptionsData". OnGameEnd notifies subscribers, calls EndGame and then loads the hangar scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MMO.Client.Unity;
using Core;
using Managers;
using ExitGames.Client.Photon;
using LevelObjects;
using Rules;
using StaticData;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Tasks;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using UI;
using Utils;
using Item = MMO.Client.Unity.Item;


namespace Core
{
    public class Game : ScriptableObject, IGameListener
    {
        // Данные, использующиеся при игре
        private GameSettings m_settings;

        // Менеджер соединения с GameServer
        [NonSerialized]
        private NetGame m_netProxy;
        [NonSerialized]
        private Peer m_peer;

        /// <summary>
        /// Raised by ShowKillInfo with the killer and target names; AI names are already localized
        /// by then.
        /// </summary>
        public System.Action<string, string> GameRules_OnKill;

        // Действия, которые мы используем
        public System.Action<bool> OnConnectingResult;
        /// <summary>
        /// Receives the winner team and player list from OnGameEnd, before EndGame clears the
        /// session.
        /// </summary>
        public System.Action<int, List<PlayerInfo>> OnGameEndResult;
        public System.Action OnLocalPlayerDeath;
        public System.Action<int> OnChangeControlsMode;
        /// <summary>
        /// Raised by OnItemAdded only for items that are neither bullets nor drops.
        /// </summary>
        public System.Action<Item> OnConnectPlayer;  
        public System.Action OnAdvGiftAvaliable;

        // Игровые правила
        public Rules.GameRules Rules
        {
            get;
            set;
        }

        // Количество доступных подарков
        int m_gift;

        public int Gift
        {
            get { return m_gift; }

            set
            {
                m_gift = value;

                // Zero or negative counts are stored without notice. Any positive assignment
                // raises OnAdvGiftAvaliable, even if the value has not changed.
                if (m_gift <= 0)
                {
                    return;
                }
                
                if(OnAdvGiftAvaliable != null)
                    OnAdvGiftAvaliable();
            }
        }

        protected Game()
            : base()
        {
            // Инициализация
        }

        // Вся игра во 2х фреймах
        public MMO.Client.Unity.NetGame NetGame
        {
            // Null before Init and after EndGame.
            get {
                return m_netProxy;
            }
        }

        // Позиция локального игрока
        public Vector3 LocalPlayerPos
        {
            get
            {
                // Returns the origin until both Rules and its LocalPlayer exist.
                if (this.Rules == null)
                {
                    // Смотрим на ноль
                    return Vector3.zero;
                }

                if (this.Rules.LocalPlayer == null)
                {
                    // Игрок еще ни разу не появлялся, смотрим на ноль
                    return Vector3.zero;
                }

                return this.Rules.LocalPlayer.transform.position;
            }
        }

        // Настройки
        static Game s_game = null;

        public static Game Instance
        {
            get
            {
                // Loads the "Game" asset from Resources once and caches it. If no asset is found,
                // a blank instance is created, so values that would come from the asset, such as
                // m_destructablePoolPerf, stay at their defaults.
                if (s_game == null)
                {
                    s_game = Resources.Load("Game") as Game;
                    if (s_game == null)
                    {
                        s_game = ScriptableObject.CreateInstance<Game>();
                    }
                }
                return s_game;
            }
        }

        public GameSettings Settings
        {
            get
            {
                return m_settings;
            }
        }

        public MMO.Client.Unity.GameStates.GameState State
        {
            get
            {
                // Reads m_netProxy directly, so it needs Init to have run and EndGame not to have
                // run since.
                return m_netProxy.State;
            }
        }

        public bool IsDebugLogEnabled
        {
            // Hardcoded to false; nothing here changes it.
            get { return false; }
        }

        // Запускаемся
        public bool Init(GameSettings settings)
        {
            // The order matters. NetGame takes this listener and the settings, the Peer wraps that
            // NetGame, and the pool factory is attached before NetGame.Init receives the peer. The
            // return value is NetGame.Init's result; connection success or loss is reported
            // separately through OnConnect and OnDisconnect.
            m_settings = settings;

            // Инициализация игровой жизни
            m_netProxy = new NetGame(this, m_settings);

            // Создаем сетевого парня
            m_peer = new Peer(m_netProxy, ConnectionProtocol.Udp, false);

            // Создаем пул обьектов
            m_netProxy.PoolObjectsFactory = LevelObjects.Factory.Instance;

            // Подключаемся
            return m_netProxy.Init(m_peer);
        }

        // Завершаем игра
        public void EndGame()
        {
            // Disconnects while the proxy still exists, then drops the proxy, peer and settings.
            // NetGame and State are unusable until Init runs again.
            m_netProxy.SetDisconnected(StatusCode.Disconnect);

            m_netProxy = null;
            m_peer = null;
            m_settings = null;

            // Destroys the pool built by DestructibleEnvPool, so the next access to that property
            // instantiates a fresh copy.
            if (m_poolInstance != null)
            {
                EntryPoint.AppEntry.DestroyGameObject(m_poolInstance.gameObject);
            }

            m_poolInstance = null;
        }

        // Обновляемся
        public void OnUpdate()
        {
            // AppEntry.NetUpdate calls this every 0.05 s. It does nothing outside a session.
            if (m_netProxy != null)
            {
                m_netProxy.OnUpdate();
            }
        }

        // Когда слетели, говорим серверу об этом
        public void OnApplicationQuit()
        {
            // Also reached from AppEntry when the Rc connection is found to have dropped.
            if (m_netProxy != null)
            {
                m_netProxy.SetDisconnected(StatusCode.Disconnect);
            }
        }

        // Загружен мир, можно входить
        public void OnLoadingWorldComplite()
        {
            if (m_netProxy != null)
            {
                m_netProxy.EnterToWorld();
            }
        }

        // Ставим Leave, когда смерть локального игрока
        public void OnDeathLocalPlayer()
        {
            if(OnLocalPlayerDeath != null)
                OnLocalPlayerDeath();
        }

        // Спаунится локальный игрок
        public void OnSpawnLocalPlayer(NetGame game, Item item, string strPrefabName, Vector3 pos)
        {
            
        }

        // Делает видимым объект 
        public void OnItemAdded(NetGame game, Item item)
        {
            // Откуда знаем кто там игрок
            string strModel = "ForeignPlayer";
            // The model name is used only in the final branch below: own items get
            // "Player_Module", everything else gets "ForeignPlayer".
            if (item.IsMine == true)
            {
                strModel = "Player_Module";
            }

            bool bPlayerModuleCreated = false;

            // Вытаскиваем какую модель
            Transform tr = null;

            if (item.Type == EItemType.Bullet)
            {
                MMO.Client.Unity.Items.Bullet bullet = item as MMO.Client.Unity.Items.Bullet;
                // Bullets are chosen by their database record id and drops by their drop type,
                // both through the shared Factory.
                tr = LevelObjects.Factory.Instance.InstanceBullet(bullet.DbRecord.id.Value, item.Position);
            }
            else if (item.Type == EItemType.Drop)
            { 
                MMO.Client.Unity.Items.Drop drop = item as MMO.Client.Unity.Items.Drop;
                tr = LevelObjects.Factory.Instance.InstanceDrop(drop.m_dropType, item.Position);
            }
            else
            {
                // Only this branch counts as a player joining, so OnConnectPlayer fires for these
                // items alone.
                bPlayerModuleCreated = true;
                tr = LevelObjects.Factory.Instance.InstanceObject(strModel, item.Position);
            }

            // UserData is set before the ItemView check. If attaching fails below, OnItemRemoved
            // can still find and release the object.
            ItemUserData data = new ItemUserData();
            data.m_unityObject = tr;
            item.UserData = data;

            // Присоединяем джоб к Item и UnityIy объекту
            ItemView itemView = tr.gameObject.GetComponent<ItemView>();

            // A prefab without ItemView is logged with the model name and the pool contents are
            // dumped. The item keeps its UserData but no view is attached.
            if (itemView == null)
            {
                Debug.LogError("OMG: " + strModel);
                Factory.Instance.DumpPoolInfo();
                return;
            }

            itemView.AttachTo(item);

            if (bPlayerModuleCreated == true && OnConnectPlayer != null)
            {
                OnConnectPlayer(item); // Подключился новый игрок
            }
        }

        // Этот объект нужно направда удалить
        public void OnItemRemoved(NetGame game, Item item)
        {
            // Объекты пула не удаляем
            ItemUserData itemData = item.UserData as ItemUserData;
            // There are four cases. Pooled with a view: detach, then return it to the pool after
            // the view's DestroyDelay. Pooled without a view: return it at once. Not pooled, no
            // view: destroy now. Not pooled with a view: detach and destroy after DestroyDelay.
            if (itemData != null &&
                itemData.m_unityObject != null)
            {
                ObjectInPool objPool = itemData.m_unityObject.GetComponent<ObjectInPool>();
                ItemView view = itemData.m_unityObject.GetComponent<ItemView>();

                if (objPool != null)
                {
                    if (view != null)
                    {
                        view.AttachTo(null);
                        objPool.SetNoUse(view.DestroyDelay);
                    }
                    else
                    {
                        objPool.SetNoUse(0.0f);
                    }
                }
                else if (view == null)
                {
                    EntryPoint.AppEntry.DestroyGameObject(itemData.m_unityObject.gameObject);
                }
                else
                {
                    view.AttachTo(null);
                    EntryPoint.AppEntry.DestroyGameObject(itemData.m_unityObject.gameObject, view.DestroyDelay);
                }

            }

            // Cleared in every case, including items that never got a Unity object.
            item.UserData = null;
        }

        // Вывод информации об убийстве
        public void ShowKillInfo(NetGame game, string killer, string target, bool killerIsAi, bool targetIsAi)
        {
            // AI names arrive as text keys and are localized before the event fires and before the
            // comparisons with the user name below.
            if (killerIsAi)
            {
                killer = LocalizedText.GetText(killer);
            }

            if (targetIsAi)
            {
                target = LocalizedText.GetText(target);
            }

            if (GameRules_OnKill != null)
                GameRules_OnKill(killer, target);

            if (killer == Rc.Instance.UserName)
            {
                // Kills since the local player last died. From the tenth onward, every kill
                // requests the achievement again while the service is connected.
                ++m_iLocalPlayerKillCount;

                if (m_iLocalPlayerKillCount >= 10)
                {
                    if (SA_Singleton<UM_GameServiceManager>.Instance.IsConnected)
                        SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("god_of_war");
                }
            }
            // A self-kill runs both branches: the count rises, then resets to 0.
            if (target == Rc.Instance.UserName)
            {
                m_iLocalPlayerKillCount = 0;
            }
        }

        // Добавлен простой объект
        public void OnSceneObjectAdded(SceneObjectWrapper so)
        {

        }

        // Пул объектов разрушаемых, нужен для того, чтобы генерить 100 дебрей при взрыве > 10 - много объектов на сцене
        public LevelObjects.DestructibleEnvPoolObj m_destructablePoolPerf;
        /// <summary>
        /// Lazily created copy of m_destructablePoolPerf; null means no copy currently exists.
        /// </summary>
        LevelObjects.DestructibleEnvPoolObj m_poolInstance;

        public bool DestructibleEnvPoolObjReleased
        {
            get
            {
                return m_poolInstance == null;
            }
        }

        public LevelObjects.DestructibleEnvPoolObj DestructibleEnvPool
        {
            get
            {
                if (m_poolInstance == null)
                {
                    // Instantiated on first access after startup or after EndGame destroyed the
                    // previous copy.
                    m_poolInstance = Instantiate(m_destructablePoolPerf);
                }

                return m_poolInstance;
            }
        }

        // Реализация IGameListener 

        public void LogDebug(NetGame game, string message)
        {
            Debug.Log("NET_DEBUG:" + message);
        }

        public void LogError(NetGame game, string message)
        {
            Debug.LogError("NET_ERROR:" + message);
        }

        // Подключились
        public void OnConnect(NetGame game)
        {
            Debug.Log("Connecting: SUCCESS");

            if (OnConnectingResult != null)
                OnConnectingResult(true);
        }

        // Извени нам проблемы!
        public void OnDisconnect(NetGame game, StatusCode returnCode)
        {
            Debug.Log("Disconnect");

            if (OnConnectingResult != null)
                OnConnectingResult(false);
        }

        // Получаем локалиованную строчку для соединения в игре
        public string LocalizeString(string strInput, bool isAi = false)
        {
            // Because of the break, only the first character is checked. For example, "?abc"
            // becomes the "INGAME.NONAME" text, while "a?bc" passes through. An empty string skips
            // the loop.
            foreach (char ch in strInput)
            {
                if (ch == '?')
                {
                    // Специальное название для того, чтобы его локализовать
                    return LocalizedText.GetText("INGAME.NONAME");
                }
                break;
            }

            if (isAi)
            {
                strInput = LocalizedText.GetText(strInput);
            }

            return strInput;
        }

        // Получаем название уровня из опыта
        public string Xp2LevelName(int xp)
        {
            long id = 1;

            // Keeps the key of the last entry, in enumeration order, whose xp threshold is at or
            // below xp. With thresholds 1:0, 2:100, 3:300 in that order, xp 150 gives id 2. If no
            // threshold is met, id stays 1.
            foreach (var levelup in StaticDb.Instance.levelup)
            {
                if (xp >= levelup.Value.xp.Value)
                {
                    id = levelup.Key;
                }
            }

            return StaticDb.Instance.levelup[id].name.Value;
        }

        public int Xp2Level(int xp)
        {
            long id = 1;

            // Same selection as Xp2LevelName, but returns the entry's own id field instead of its
            // name.
            foreach (var levelup in StaticDb.Instance.levelup)
            {
                if (xp >= levelup.Value.xp.Value)
                {
                    id = levelup.Key;
                }
            }

            return StaticDb.Instance.levelup[id].id.Value;
        }

        // Игра закончена, отвлекать Юзера
        public void OnGameEnd(int iWinnerTeam, List<PlayerInfo> arPlayersInfo)
        {
            // Subscribers run while the session is still alive. The battle counter then rises,
            // EndGame tears the session down, and the hangar scene loads.
            if (OnGameEndResult != null)
                OnGameEndResult(iWinnerTeam, arPlayersInfo);

            StocksController.BattleCounter++;
            EndGame();
            UIManager.Instance().LoadScene("MainHangar");
        }

        // Количество убийств локального игрока
        int m_iLocalPlayerKillCount = 0;
    }

    // Настройки объекта
    public class GameSettings : MMO.Client.Unity.NetSettings
    {
        // Звуковые настройки
        static bool? m_additionalEnviromentIsOn;

        /// <summary>
        /// Sets the base NetSettings defaults for application, server address and world.
        /// </summary>
        public GameSettings()
            : base()
        {
            // Устанавливаем дефолтные настройки
            ApplicationName = "MMO";
            ServerAddress = "game.example:5040";
            WorldName = "Start";
        }

        /// <summary>
        /// Returned by SettingsDataStorage when nothing is stored yet. m_autoLogin is not set here,
        /// so it defaults to 0.
        /// </summary>
        static readonly SettingsData s_standartData = new SettingsData
        {
            m_host = "game.example:5040",
            m_region = 2, //rus
            m_renderQuality = 2,
            m_controlId = 0,
            m_sound = 0,
            m_additionalEnvironment = 0,
            m_language = 0,
        };

        /// <summary>
        /// Every option is a byte. For sound and additional environment, 0 means on.
        /// </summary>
        [System.Serializable]
        public struct SettingsData
        {
            public string m_host;
            public byte m_region;
            public byte m_renderQuality;
            public byte m_controlId;
            public byte m_sound;
            public byte m_additionalEnvironment;
            public byte m_language;

            public byte m_autoLogin;
        }

        /// <summary>Gets the settings data storage.</summary>
        /// <value>The settings data storage.</value>
        public static SettingsData SettingsDataStorage
        {
            // Reloads from storage on every access, so each read reflects the last SaveSetting.
            get { return LocaleStorage.Instance.LoadStruct("OptionsData", s_standartData); }
        }

        /// <summary>Gets or sets the additional enviroment is on flag.</summary>
        /// <value>The additional enviroment is on.</value>
        public static bool AdditionalEnviromentIsOn
        {
            get
            {
                // The first read caches the stored flag without raising
                // onAdditionalEnviromentChanged.
                if (!m_additionalEnviromentIsOn.HasValue)
                    m_additionalEnviromentIsOn = SettingsDataStorage.m_additionalEnvironment == 0;
                
                return m_additionalEnviromentIsOn.Value;
            }
            private set 
            {
                // The first assignment always notifies. Later assignments notify only when the
                // value actually changes.
                if (!m_additionalEnviromentIsOn.HasValue)
                    FireOnAdditionalEnviromentChanged(value);
                
                if (m_additionalEnviromentIsOn.HasValue && m_additionalEnviromentIsOn.Value != value)
                    FireOnAdditionalEnviromentChanged(value);

                m_additionalEnviromentIsOn = value;
            }
        }

        private static void FireOnAdditionalEnviromentChanged(bool value)
        {
            if (onAdditionalEnviromentChanged != null)
            {
                onAdditionalEnviromentChanged(value);
            }
        }
     
        public static void ApplyRenderQuality()
        {
            // The stored byte is passed straight through as a quality level index.
            QualitySettings.SetQualityLevel(SettingsDataStorage.m_renderQuality);
        }

        public static void ApplySound()
        {
            // 0 gives full volume and unpauses; any other value mutes and pauses the
            // AudioListener.
            if (SettingsDataStorage.m_sound == 0) //On
            {
                AudioListener.volume = 1.0f;
                AudioListener.pause = false;
            }
            else
            {
                AudioListener.volume = 0.0f;
                AudioListener.pause = true;
            }
        }

        public static void ApplyAdditionalEnviroment()
        {
            // Re-reads storage and goes through the setter, so listeners hear about a value saved
            // since the last apply.
            AdditionalEnviromentIsOn = SettingsDataStorage.m_additionalEnvironment == 0;
        }

        public static System.Action<bool> onAdditionalEnviromentChanged; 
        public System.Action onServerAddressChanged; 

        public static void SaveSetting(System.Func<SettingsData, SettingsData> callback)
        {
            // The callback gets a copy of the stored struct and must return the changed copy, for
            // example d => { d.m_sound = 1; return d; }.
            LocaleStorage.Instance.SaveStruct("OptionsData", callback(SettingsDataStorage));
        }

        /// <summary>
        /// Instance event, unlike the static environment event.
        /// </summary>
        public void FireOnServerAddressChagned()
        {
            if (onServerAddressChanged != null)
            {
                onServerAddressChanged();
            }
        }
    }
}
