/*
 * Runs a finite state machine for an NPC owned by a ForeignPlayer. States are registered under
 * byte ids. ChangeState runs Exit on the old state and Enter on the new one. Update forwards each
 * tick to the current state only. TryToGetAimType classifies a collider as a player, NPC or base
 * target by its tag and components.
 */
using System.Collections.Generic;
using UnityEngine;

using LevelObjects;
using MMO.Client.Unity;
using MMO.Common;

namespace Npc
{
	public class NpcStateMachine
	{
		public static readonly float s_radiusView = 50;
		/// <summary>
		/// Bit mask of every layer except "Ignore Raycast": that layer's bit is set and then all
		/// bits are inverted.
		/// </summary>
		public static readonly int s_ignoreLayer = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));

		public Transform m_target;
		public TargetType m_targetType;

		readonly Dictionary<byte, NpcState> m_states;
		readonly ForeignPlayer m_owner;
		NpcState m_currentState;
		NpcState m_previousState;
		readonly float m_updateTime;

		public NpcStateMachine(ForeignPlayer owner, float updateTime)
		{
			m_owner = owner;
			m_states = new Dictionary<byte, NpcState>();
			m_updateTime = updateTime;
		}

		public ForeignPlayer Owner
		{
			get { return m_owner; }
		}

		public float UpdateTime
		{
			get { return m_updateTime; }
		}

		public void RegisterState(byte stateId, NpcState state)
		{
			// The first state registered under an id wins; later registrations with the same id
			// are ignored without notice.
			if (!m_states.ContainsKey(stateId))
			{
				m_states.Add(stateId, state);
			}
		}

		/// <summary>
		/// Exit runs on the state being left, which becomes the previous state.
		/// </summary>
		public void ChangeState(byte stateId)
		{
			if (m_currentState != null)
			{
				m_currentState.Exit();
			}
			m_previousState = m_currentState;
			// An unregistered id leaves no current state, so Update does nothing until a known id
			// is set.
			m_currentState = null;
			if (m_states.ContainsKey(stateId))
			{
				m_currentState = m_states[stateId];
			}
			if (m_currentState != null)
			{
				m_currentState.Enter();
			}
		}

		public void Update()
		{
			if (m_currentState == null)
			{
				return;
			}
			m_currentState.Update();
		}

		public bool TryToGetAimType(Collider collider, out TargetType type)
		{
			type = TargetType.None;

			if (collider == null)
			{
				return false;
			}

			if (collider.tag == "Player")
			{
				Player player = collider.gameObject.GetComponent<Player>();
				// A "Player"-tagged collider without a Player component counts as an NPC only if
				// its root object has a ForeignPlayer.
				if (player == null)
				{
                    ForeignPlayer np = collider.transform.root.gameObject.GetComponent<ForeignPlayer>();
                    if (np == null)
                    {
                        return false;
                    }

                    type = TargetType.Npc;
                    return true;
				}
                    
                type = TargetType.Player;
                return true;
			}

			if (collider.tag == "Base")
			{
				type = TargetType.Base;
				return true;
			}

			// Any other tag returns false, with type left at None.
			return false;
		}
	}
}
