using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the pickups taken in the current level, announces each one and ends them all at level end.
/// </summary>
public class PickupHandler : MonoBehaviour
{
    public event Action<PickupBase> onPickupTaken;

    private List<PickupBase> activePickups = new List<PickupBase>();

    public void PickupTaken(PickupBase pickup)
    {
        activePickups.Add(pickup);
        if (onPickupTaken != null)
        {
            onPickupTaken(pickup);
        }
    }

    public void PickupRemoved(PickupBase pickup)
    {
        activePickups.Remove(pickup);
    }

    /// <summary>
    /// Hands a new player bullet to every active bullet pickup, in the order they were taken.
    /// </summary>
    public void BulletFired(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        foreach (PickupBase pickup in activePickups.ToArray())
        {
            // Pickups destroyed without Remove (e.g. by a scene load) are skipped.
            if (pickup && pickup is PickupBaseBullet)
            {
                (pickup as PickupBaseBullet).onActivatedBullet(sprite, bullet, obj);
            }
        }
    }

    public void ClearPickups()
    {
        foreach (PickupBase pickup in activePickups.ToArray())
        {
            if (pickup)
            {
                pickup.Remove();
            }
        }
        activePickups.Clear();
    }
}
