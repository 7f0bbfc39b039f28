using UnityEngine;

public class WeaponNadelauncher : WeaponBullet
{
    public float upSpeed;

    public override void FireBullet()
    {
        var muzzleClone = Instantiate(bulletToShoot, muzzle.position, muzzle.rotation);
        Explosion nade = muzzleClone.GetComponent<Explosion>();
        Bullet bullet = muzzleClone.GetComponent<Bullet>();

        // instantiates object, spawns a physics based nade instead of a missile
        bullet.setInitialVelocity(Vector2.zero);
        bullet.damage = GetDamage();
        bullet.timesToBounce = getTimesToBounce();
        bullet.pierceLayers = pierceLayers;
        bullet.maxDistance = maxDistance;
        bullet.timesToPierce = timesToPierce;


        //sets explosions damage tagd, so player wont hurt himself
        if (holder.tag == "Player")
        {
            muzzleClone.gameObject.layer = LayerMask.NameToLayer("BulletPlayer");
            nade.damageTo = Explosion.DAMAGE_TO.enemy;
        }
        else
        {
            muzzleClone.gameObject.layer = LayerMask.NameToLayer("BulletEnemy");
            nade.damageTo = Explosion.DAMAGE_TO.player;
        }


        // adds force based on every nades angle instead of travel direction, which should be very intuitive for the player,
        // but it does not look the same for enemys!
        muzzleClone.GetComponent<Rigidbody2D>().AddForce(
            new Vector2(muzzle.transform.right.x * bulletSpeed, upSpeed),
            ForceMode2D.Impulse);
    }
}
