/*
 * Runs the rules for a base destruction mode. Each frame it shows both bases' health as image
 * fills: the blue image always shows the local player's own base and the red image the enemy base.
 * When the own base loses health, it plays a sound and flashes the own bar.
 */
using System.Collections;
using MMO.Client.Unity.World.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Rules
{
	public class DestroyBase : GameRules
	{
		public Destroyable m_redFlag;
		public Destroyable m_blueFlag;

		public Image m_redFlagHpView;
		public Image m_blueFlagHpView;
		public AudioSource m_audioBaseAttaked;

		private float m_fOldAttackTime = 0;

		protected override void Init()
		{
		}

		private IEnumerator AnimateBaseHp()
		{
			yield return null;
			float fStartTime = Time.time;

			// Each pink and white cycle takes 0.6 s, so about seven cycles run before the check
			// fails near 4.2 s; the bar is then left white.
			while (Time.time - fStartTime < 4)
			{
				m_blueFlagHpView.color = new Color(1, 0.4f, 0.5f);
				yield return new WaitForSeconds(0.3f);

				m_blueFlagHpView.color = Color.white;
				yield return new WaitForSeconds(0.3f);
			}

			m_blueFlagHpView.color = Color.white;
		}

		protected override void OnUpdate()
		{
			bool ownBaseHurt = false;

			if (Core.Game.Instance.Rules.LocalPlayer != null)
			{
				// Team 2 owns the blue flag; any other team owns the red flag, so the two views
				// swap.
				if (Core.Game.Instance.Rules.LocalPlayer.Item.Team == 2)
				{
					float oldValue = m_blueFlagHpView.fillAmount;

					// Example: hp 750 of hpMax 1000 gives a fill of 0.75.
					m_redFlagHpView.fillAmount = ((float)m_redFlag.hp) / m_redFlag.hpMax;
					m_blueFlagHpView.fillAmount = ((float)m_blueFlag.hp) / m_blueFlag.hpMax;

					if (m_blueFlagHpView.fillAmount < oldValue)
						ownBaseHurt = true;
				}
				else
				{
					float oldValue = m_blueFlagHpView.fillAmount;

					m_redFlagHpView.fillAmount = ((float)m_blueFlag.hp) / m_blueFlag.hpMax;
					m_blueFlagHpView.fillAmount = ((float)m_redFlag.hp) / m_redFlag.hpMax;

					if (m_blueFlagHpView.fillAmount < oldValue)
						ownBaseHurt = true;
				}
			}

			// At most one alert fires every 5 s; since the stamp starts at 0, none fires while
			// Time.time is 5 or less.
			if (ownBaseHurt && Time.time - m_fOldAttackTime > 5.0f)
			{
				m_fOldAttackTime = Time.time;

				m_audioBaseAttaked.Play();
				StartCoroutine(AnimateBaseHp());
			}
		}
	}
}
