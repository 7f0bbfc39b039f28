/*
 * Adds two copies of each fired bullet, offset above and below by 0.4 of the bullet's x scale. The
 * copies share its velocity and bounces and get half its damage each, while the original keeps
 * full damage. The static active flag is shared by every instance: activation sets it and any
 * instance being disabled clears it.
 */
using UnityEngine;

public class PickupTrippleShot : PickupBaseBullet
{
    public static bool active;
    public override void onActivated()
    {
        active = true;
    }

    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        GameObject go = Instantiate(obj, obj.transform.position + new Vector3(0, obj.transform.localScale.x * 0.4f, 0), obj.transform.rotation);
        Bullet b= go.GetComponent<Bullet>();
        b.setInitialVelocity(obj.GetComponent<Rigidbody2D>().velocity);
        b.timesToBounce = bullet.timesToBounce;
        go.GetComponent<BulletEffectHandler>().flagged = true;
        // Damage 6 gives copies of 3 each. Their Start runs later, so updateScaleFactor sizes them
        // for the halved damage.
        b.damage = bullet.damage / 2;

        go = Instantiate(obj, obj.transform.position + new Vector3(0, -obj.transform.localScale.x * 0.4f, 0), obj.transform.rotation);
        b = go.GetComponent<Bullet>();
        b.setInitialVelocity(obj.GetComponent<Rigidbody2D>().velocity);
        b.timesToBounce = bullet.timesToBounce;
        b.damage = bullet.damage / 2;
        go.GetComponent<BulletEffectHandler>().flagged = true;
    }

    public void OnDisable(){
        active = false;
    }
}
