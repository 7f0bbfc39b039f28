/*
 * Gives each fired bullet a percent-in-100 chance to become instaKill; with 10, Random.value must
 * exceed 0.9. The sprite is swapped only when both sprites are present.
 */
using UnityEngine;

public class PickupPercentInstakill : PickupBaseBullet
{
    public Sprite newSprite;
    public float percent;
    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        if (UnityEngine.Random.value > 1-(percent/100))
        {
            if (newSprite && sprite)
            {
                sprite.changeSprite(newSprite);
            }
            bullet.instaKill = true;
        }
    }
}
