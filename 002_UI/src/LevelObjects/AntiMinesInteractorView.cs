/*
 * A trigger handler on a child of an item view. It ignores colliders without a Bullet or an Item
 * and bullets from the parent ItemView's team. Of the rest, it disarms only bullets whose IsMine
 * is true.
 */
using LevelObjects;
using UnityEngine;

namespace LevelObjects
{
    public class AntiMinesInteractorView : InteractorView
    {
        private void OnTriggerEnter(Collider col)
        {
            Bullet bullet = col.GetComponent<Bullet>();
            if (bullet == null)
                return;

            if (bullet.Item == null)
                return;

            var ownerView = transform.parent.GetComponent<ItemView>();

            if (bullet.Item.Team == ownerView.Item.Team)
                return;

            if (bullet.IsMine)
            {
                bullet.Disarm();   
            }
        }
    }
}
