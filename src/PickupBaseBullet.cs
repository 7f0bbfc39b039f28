using UnityEngine;

/// <summary>
/// A pickup that changes the player's bullets: while it is active, every new player bullet that
/// is not a flagged copy is handed to onActivatedBullet.
/// </summary>
public abstract class PickupBaseBullet : PickupBase
{
    public override void onActivated()
    {
    }

    public abstract void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj);
}
