/*
 * Lifts successive bullets by 0.5, 1.0 and 0 units in a repeating cycle, counted per pickup
 * instance.
 */
using UnityEngine;

public class PickupTheStair : PickupBaseBullet
{
    int numBullet;
    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        numBullet = (numBullet + 1) % 3;
        bullet.transform.position += new Vector3(0, numBullet*0.5f);
    }
}
