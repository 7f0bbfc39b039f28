/*
 * Bullet weapon that always reports 20 ammo, so hasAmmo stays true.
 */
using UnityEngine;

public class WeaponInfiniteAmmo : WeaponBullet
{
    public override int getAmmo()
    {
        return 20;
    }
}
