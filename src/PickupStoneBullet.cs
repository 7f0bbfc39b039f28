/*
 * With chance percent, a 0-to-1 fraction compared directly to the roll, a bullet's rigidbody mass
 * becomes 40 and its sprite may be swapped.
 */
using UnityEngine;

public class PickupStoneBullet : PickupBaseBullet
{
    public float percent;
    public Sprite newSprite;

    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        if (UnityEngine.Random.Range(0f, 1.0f) < percent)
        {
            bullet.GetComponent<Rigidbody2D>().mass = 40;
            if (newSprite && sprite)
            {
                sprite.changeSprite(newSprite);
            }
        }
    }
}
