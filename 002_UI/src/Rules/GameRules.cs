/*
 * Serves as the base class for a scene's game rules. On Start it registers itself as
 * Core.Game.Instance.Rules and then calls the subclass Init; it clears that reference when
 * destroyed. It forwards Unity's Update to OnUpdate. It also records the local player and notifies
 * listeners about team changes.
 */
using System;

using UnityEngine;

using LevelObjects;

namespace Rules
{
    public class GameRules : MonoBehaviour
    {
        public UI.MiniMap.View m_miniMap;
        public Canvas m_canvas;
        public UI.MiniMap.View MiniMap { get { return m_miniMap; } }
        public Map m_map;
        public Map Map { get { return m_map; } }

        public Player LocalPlayer { get; private set; }

        public Action onChangeLocalPlayerTeam;

        void Start()
        {
            Core.Game.Instance.Rules = this;
            // Init runs after registration, so subclass code can already reach these rules through
            // Core.Game.Instance.
            Init();
        }

        void OnDestroy()
        {
            Core.Game.Instance.Rules = null;
        }

        void Update()
        {
            OnUpdate();
        }
        protected virtual void Init() { }
        protected virtual void OnUpdate() { }

        public virtual void OnCreatePlayer(Player pl)
        {
            LocalPlayer = pl;
        }

        public virtual void OnChangePlayerTeam(Player pl, int iNewTeam)
        {
            // The minimap and the listeners are updated for whichever player is passed in.
            MiniMap.SetTeam(iNewTeam);
            if (onChangeLocalPlayerTeam != null)
            {
                onChangeLocalPlayerTeam();
            }
        }
    }
}
