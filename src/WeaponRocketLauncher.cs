using UnityEngine;

public class WeaponRocketLauncher : WeaponBullet
{
    public override void FireBullet()
    {
        //takes the prefab. A bullet, but one that can explode, a missle. Basically the glorified bullet.
        var muzzleClone = bulletToShoot;
        Explosion nade = muzzleClone.GetComponent<Explosion>();


        //names right layer, so player dosnet shoot his ownbullet in the foot if quick firing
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

        //sets damge
        nade.dmg = GetDamage();
        // Every rocket is flagged friendly, whoever fires it.
        muzzleClone.GetComponent<Missile>().friendly = true;
        // spawns bullet
        Instantiate(muzzleClone, muzzle.position, muzzle.rotation);
    }
}
