/*
 * Makes each bullet pierce enemy-layer objects three more times.
 */
using UnityEngine;

public class PickupPiercingBullet : PickupBaseBullet
{
    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        // Replaces any earlier pierce mask with the Enemy layer alone.
        bullet.pierceLayers = 1 << LayerMask.NameToLayer("Enemy");
        bullet.timesToPierce += 3;
    }
}
