using UnityEngine;

public class WeaponMinigun : WeaponBullet
{
    public float timeToCharge = 0.5f;

    // higher level == lower spray
    [SerializeField] private float minSpray = 0.1f;

    // how long fired
    private float chargeTimer;

    //charging and firing sound
    public AudioClip chargesound;
    public AudioClip shootsound;
    public AudioClip stopsound;

    //is charging, is firing
    private bool running;
    private bool charging;


    public override void Awake()
    {
        base.Awake();
        //lerp minus with level as t. Lower spray at high level
        sprayValue = Mathf.Lerp(sprayValue, minSpray, (level - 1f) / 4);
    }

    public override void Update()
    {
        base.Update();

        //when weapon is fired for a while, minigun gets faster. Player will have to refire to enter lvl 1 of minigun

        if (!isFiring)
        {
            // Releasing the trigger resets the charge, so each burst must spin up again for
            // timeToCharge seconds.
            chargeTimer = 0f;
            if (charging)
            {
                audioSource.Stop();
                charging = false;
            }

            if (running)
            {
                audioSource.Stop();
                audioSource.clip = stopsound;
                audioSource.loop = false;
                audioSource.Play();

                running = false;
            }
        }
        else if (chargeTimer < timeToCharge)
        {
            if (!charging)
            {
                audioSource.Stop();
                audioSource.clip = chargesound;
                audioSource.loop = false;
                audioSource.Play();
                charging = true;
            }

            // Charging counts only while the trigger is held; bullets fire once chargeTimer
            // reaches timeToCharge.
            chargeTimer += Time.deltaTime;
        }
    }

    public override void Use(PFCharacterMovement movementComponent)
    {
        if (hasAmmo())
        {
            if (chargeTimer >= timeToCharge)
            {
                if (!running)
                {
                    audioSource.clip = shootsound;
                    audioSource.loop = true;
                    audioSource.Play();

                    running = true;
                }

                shootRecoilValue = shootRecoil;
                shakeScreen();
                FireBullet();

                // Uses the Ammo property, so the maxAmmo clamp applies, unlike the base class.
                Ammo--;
            }
        }
        else
        {
            if (!isFiring || !hasAmmo())
            {
                // plays trigger sound for better feedback
                audioSource.PlayOneShot(triggerSound);
                holder.tryChangeWeapon();

                // Going through the setter leaves -1, still counted as empty.
                Ammo = -1;
            }
        }
    }
}
