/*
 * Makes the bullet's damage read and write the attached Explosion's dmg, so size scaling, direct
 * hits and damage changes all use the explosion's value.
 */
using UnityEngine;

[RequireComponent(typeof(Explosion))]
public class BulletLauncherGrenade :Bullet
{
    private Explosion explosion;

    public override float damage
    {
        get
        {
            // Looked up on first access rather than in Awake, so the property works whenever it is
            // first called.
            if (!explosion)
            {
                explosion = this.GetComponent<Explosion>();
            }
            return explosion.dmg;
        }
        set
        {
            if (!explosion)
            {
                explosion = this.GetComponent<Explosion>();
            }
            explosion.dmg = value;
        }
    }
}
