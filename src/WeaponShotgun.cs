using UnityEngine;

public class WeaponShotgun : WeaponBullet
{
    public override void FireBullet()
    {
        //three projectiles
        Vector3 vec3 = new Vector3(0, 0, 0);
        for (var i = 0; i < 3; i++)
        {
            //which way?
            switch (i)
            {
                // spaws to evenly space out weapons
                case 0:
                    // Offsets 0.1, 0.6 and -0.4 relative to the muzzle place the three pellets 0.5
                    // apart.
                    vec3 = new Vector3(muzzle.position.x, muzzle.position.y + 0.6f - 0.5f,
                        muzzle.position.z);
                    break;
                case 1:
                    vec3 = new Vector3(muzzle.position.x, muzzle.position.y + 0.6f,
                        muzzle.position.z);
                    break;
                case 2:
                    vec3 = new Vector3(muzzle.position.x, muzzle.position.y + 0.6f - i * 0.5f,
                        muzzle.position.z);
                    break;
            }

            // spawns missiles
            var muzzleClone = Instantiate(bulletToShoot, vec3, muzzle.rotation);
            muzzleClone.gameObject.layer = holder.tag == "Player"
                ? LayerMask.NameToLayer("BulletPlayer")
                : LayerMask.NameToLayer("BulletEnemy");


            //gets bullet of instace
            Bullet bullet = muzzleClone.GetComponent<Bullet>();

            //middle projectile is chad piercing, i found when the first bullet spawns, and then reflects, it looks better,
            //but thats not possible from the start, because spread, so there is a chadbullet in the middle
            //chadprojetile is 0
            muzzleClone.GetComponent<BulletEffectHandler>().flagged = i != 0;

            // random spray
            var rand = Random.Range(-sprayValue, sprayValue);

            //velocity and orientation
            bullet.setInitialVelocity(transform.TransformDirection(new Vector2(1, rand)).normalized * bulletSpeed);

            //more damage for the chadprojectile, so its main damage source.
            if (i == 0)
            {
                if (holder.tag == "Player")
                {
                    // Player's main pellet does three times the weapon damage minus 4, e.g.
                    // GetDamage 5 gives 11; below about 1.34 it goes negative.
                    bullet.damage = (GetDamage() * 3 - 4);
                }
                else
                {
                    // Same half-per-difficulty scaling as GetDamage, with a fixed 0.3 base, e.g.
                    // difficulty 3 gives 0.6.
                    bullet.damage = 0.3f * ((PFGameHandler.instance.globalDifficulty - 1) * 0.5f) + 0.3f;
                }
            }
            else
            {
                if (holder.tag == "Player")
                {
                    // Side pellets for the player are a flat 2, unaffected by level or modifiers.
                    bullet.damage = 2;
                }
                else
                {
                    bullet.damage = 0.1f * ((PFGameHandler.instance.globalDifficulty - 1) * 0.5f) + 0.1f;
                }
            }

            //for player these are/can be upgraded via skilltree
            bullet.timesToBounce = getTimesToBounce();
            bullet.pierceLayers = pierceLayers;
            bullet.maxDistance = maxDistance;
            bullet.timesToPierce = timesToPierce;
        }
    }
}
