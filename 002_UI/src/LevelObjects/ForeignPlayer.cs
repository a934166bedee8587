using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// View of another player or an NPC.
    /// </summary>
    public class ForeignPlayer : ItemView
    {
        public Transform m_tower;
        public Transform m_shootEffect;

        /// <summary>
        /// Turns the tower along the fired bullet and shows the shot effect at the bullet.
        /// </summary>
        public void AnimateShoot(Bullet bullet)
        {
            if (m_tower != null)
            {
                m_tower.rotation = bullet.transform.rotation;
            }

            if (m_shootEffect != null)
            {
                Factory.Instance.SpawnEffect(m_shootEffect, bullet.transform.position, bullet.transform.rotation, 1.0f);
            }
        }
    }
}
