/*
 * Rolls once per fired bullet. On success it swaps the sprite and adds a BulletStatusEffect with
 * each selected flag set. Several flags can combine on one component, and poison also gets 1
 * damage per 1-second interval.
 */
using UnityEngine;

public class PickupStatusEffect : PickupBaseBullet
{
    public bool poison;
    public bool electric;
    public bool slowdown;
    public bool lead;
    public bool boost;

    public float percentage;

    public Sprite spriteToChangeTo;

    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        // percentage is a 0-to-1 fraction, not out of 100: 0.3 lets about 30% of bullets through.
        if (UnityEngine.Random.Range(0f, 1.0f) > percentage)
        {
            return;
        }
        if(spriteToChangeTo && sprite){
            sprite.changeSprite(spriteToChangeTo);
        }
        BulletStatusEffect effectContainer = bullet.gameObject.AddComponent<BulletStatusEffect>();
        if (poison)
        {
            effectContainer.dmg = 1;
            effectContainer.intervall = 1f;
            effectContainer.poison = true;
        }
        if (electric)
        {
            effectContainer.electric = true;
        }
        if (slowdown)
        {
            effectContainer.slowdown = true;
        }
        if (lead)
        {
            effectContainer.lead = true;
        }
        if (boost)
        {
            effectContainer.boost = true;
        }
    }
}
