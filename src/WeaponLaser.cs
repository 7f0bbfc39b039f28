using System.Collections;
using UnityEngine;

public class WeaponLaser : Weapon
{
    // power, laser wont fire if below 0. Countdown is based on use, instead of time
    public int energy;
    LineRenderer line;
    bool laserRunning;
    public ParticleSystem hitParticles;
    public float distance;
    LayerMask hitLayers;
    RaycastHit2D hit;
    public int energyReductionAmount;
    public int energyIncreaseAmount;
    public int energyIncreaseSpeed;
    bool overheat = false;

    // overheat sound, since it plays an oneshot. If loop it overlays with firing sound.
    public AudioClip overheatSound;

    public void Start()
    {
        line = GetComponent<LineRenderer>();

        // sets right mask so player dosnt shoot them
        if (holder.tag == "Player")
        {
            // Player lasers hit enemies and scenery; any other holder tag leaves hitLayers empty,
            // so the raycast hits nothing.
            hitLayers = LayerMask.GetMask("Enemy") | LayerMask.GetMask("StaticCollision") |
                        LayerMask.GetMask("DynamicCollision");
        }
        else if (holder.tag == "Enemy")
        {
            // ONLY shoots the player, for now.
            hitLayers = LayerMask.GetMask("Player") | LayerMask.GetMask("StaticCollision") |
                        LayerMask.GetMask("DynamicCollision");
        }

        audioSource.clip = shootSound;
    }

    public override void Update()
    {
        base.Update();
    }

    //increase energy
    private void increaseEnergy()
    {
        // Energy can exceed 100 after one step, so the clamp below is needed.
        if (energy < 100)
        {
            energy += energyIncreaseAmount;
        }

        // energy will not go over 100
        if (energy >= 100)
        {
            energy = 100;
            if (overheat)
            {
                overheat = false;
                //plays sound thats played on equip
                audioSource.PlayOneShot(equipSound);
            }

            //just in case :)
            CancelInvoke();
        }
    }

    public override bool hasAmmo()
    {
        return true;
    }

    public override void Use(PFCharacterMovement movementComponent)
    {
        //starts firing if the laser is not already firing and not overheated
        if (!line.enabled && !overheat)
        {
            isFiring = true;
            StartCoroutine("Fire", movementComponent);
        }
    }

    //damage coroutine. Damages what ever it hits every interval
    private IEnumerator DamageHitTarget()
    {
        // Deals damage each cooldown while the latest raycast hit something; hit is shared with
        // Fire and updated every frame.
        while (hit.collider)
        {
            Hitpoints hp = hit.collider.GetComponent<Hitpoints>();
            // if the raycast has a hitpoints script it will apply damage
            hp = hit.collider.GetComponent<Hitpoints>();
            if (hp != null)
            {
                // Uses baseDamage directly, not GetDamage, so level and difficulty scaling do not
                // apply to the laser.
                hp.ApplyDamage(baseDamage, this.gameObject);
            }

            // Energy drains per damage tick, not per second, and only while something is hit.
            energy -= energyReductionAmount;
            yield return new WaitForSeconds(getCooldown());
        }
    }

    // firing coroutine, runs while is firing, doing all the stuff.
    private IEnumerator Fire(PFCharacterMovement movementComponent)
    {
        //enables line visuals
        line.enabled = true;

        audioSource.loop = true;

        bool stop = false;

        // hasAmmo is always true here, so firing ends on trigger release or when the beam stops
        // hitting something.
        while (isFiring && hasAmmo() && !stop)
        {
            // constructs ray cast based on owner orientation
            Ray2D ray = new Ray2D(muzzle.position,
                Vector2.right * (movementComponent.transform.localRotation.y == 1 ? -1 : 1));


            line.SetPosition(0, new Vector3(ray.origin.x, ray.origin.y, 0));
            //hit stuff
            hit = Physics2D.Raycast(ray.origin, ray.direction, distance, hitLayers);
            // if something was hit it applies this stuff, like particels etc.
            if (hit.collider)
            {
                hitParticles.gameObject.transform.position =
                    new Vector3(hit.point.x, hit.point.y, 0);
                //right now the particle systems are running in ideal but dont, if running is set in playershot, but theres no reason not to leave them in idle i think
                //runs damage every interval
                if (!laserRunning)
                {
                    StartCoroutine("DamageHitTarget");
                    hitParticles.gameObject.SetActive(true);
                    hitParticles.Play();
                    laserRunning = true;
                    audioSource.Play();
                }

                //draws laser return
                line.SetPosition(1, new Vector3(hit.point.x, hit.point.y, 0));
            }
            else
            {
                if (laserRunning)
                {
                    // stops the laser effects
                    hitParticles.Stop();
                    hitParticles.gameObject.SetActive(false);
                    laserRunning = false;
                    //interrups damage interval
                    StopCoroutine("DamageHitTarget");
                    audioSource.Stop();
                    // Losing the target ends this firing run, so the player must press again.
                    stop = true;
                }

                line.SetPosition(1, ray.origin);
            }

            yield return null;
        }

        audioSource.Stop();
        audioSource.loop = false;
        //energy will be refilled, by one refill at a time
        CancelInvoke("increaseEnergy");
        InvokeRepeating("increaseEnergy", 0, energyIncreaseSpeed);
        // Always false here since hasAmmo returns true, so overheat is never set by this path.
        if (!hasAmmo())
        {
            overheat = true;
            audioSource.PlayOneShot(overheatSound);
        }

        //turn laser off and interrupt damage coroutine
        StopCoroutine("DamageHitTarget");
        line.enabled = false;
        hitParticles.gameObject.SetActive(false);
        hitParticles.Stop();
        laserRunning = false;
    }
}
