/*
 * For each fired bullet, spawns a clone turned 180 degrees about y. The clone flies with the
 * horizontal velocity mirrored and the vertical kept, and is marked flagged on its
 * BulletEffectHandler as the triple-shot copies are.
 */
using UnityEngine;

public class PickupMagicMirror : PickupBaseBullet
{
    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        Rigidbody2D rb2d = obj.GetComponent<Rigidbody2D>();
        GameObject go = Instantiate(obj, obj.transform.position, Quaternion.Euler(new Vector3(obj.transform.eulerAngles.x, obj.transform.eulerAngles.y + 180, obj.transform.eulerAngles.z)));
        go.GetComponent<Bullet>().setInitialVelocity(new Vector2(rb2d.velocity.x * -1, rb2d.velocity.y));
        go.GetComponent<BulletEffectHandler>().flagged = true;
    }
}
