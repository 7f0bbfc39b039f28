using UnityEngine;

public class WeaponBullet : Weapon
{
    // sound when trigger is pressed and player has no ammo left
    public AudioClip triggerSound;

    [Header("Bullet Config")] public float bulletSpeed;
    public float maxDistance;
    public float sprayValue;
    public float shootRecoil;
    public int timesToBounce;
    public int timesToPierce;
    public LayerMask pierceLayers;
    [SerializeField] private int ammo = 0;
    public int Ammo
    {
        // The setter clamps only the upper bound; negative values pass through unchanged.
        get { return ammo; } set
        {
            ammo = value;
            if (ammo > maxAmmo) ammo = maxAmmo;
        }
    }

    public int maxAmmo;
    //is weapon fullauto?
    public bool fullAuto;

    public GameObject bulletToShoot;

    protected float shootRecoilValue;
    private float staticWeaponOffsetX;
    private bool isAmmoWeapon;

    public override void Awake()
    {
        base.Awake();
        staticWeaponOffsetX = weaponOffset.x;
        // Weapons with an ItemInfoAmmo component also write their ammo to the save file on each
        // shot.
        isAmmoWeapon = GetComponent<ItemInfoAmmo>() != null;
        // Runs once here; calling it again would multiply the bounce count by level a second time.
        calculateTimesToBounce();
    }

    //is called by update to check weather you can use the weapon
    public override bool CanUse()
    {
        // Semi-auto weapons also need the trigger released since last frame, so holding it fires
        // only once.
        return fullAuto?cooldownCounter <= 0 : (cooldownCounter <= 0 && !isFiring);
    }

    // true if weapon has ammo left
    public override bool hasAmmo()
    {
        return getAmmo() > 0;
    }

    public virtual int getAmmo()
    {
        // NPCs always report 2, so they never run dry and never reach the empty branch of Use.
        return holder.tag == "Player" ? ammo : 2;
    }


    // multiplies times to bounce with the weapons level
    public void calculateTimesToBounce()
    {
        // Level 0 would set bounces to 0.
        timesToBounce *= level;
    }

    public int getTimesToBounce()
    {
        return timesToBounce;
    }

    public override void Update()
    {
        base.Update();

        //move weapon back in position
        shootRecoilValue = Mathf.Lerp(shootRecoilValue, 0, 0.7f * Time.deltaTime * 60);
        weaponOffset = new Vector2(staticWeaponOffsetX - shootRecoilValue, weaponOffset.y);
    }

    public override void Use(PFCharacterMovement movementComponent)
    {
        if (hasAmmo())
        {
            // play weapon sound and so forth
            playShootSound();
            shootRecoilValue = shootRecoil;
            shakeScreen();
            FireBullet();
            //for weapon with ammo as items
            checkAmmoItem();
            // Writes the backing field directly, so the clamp to maxAmmo is skipped.
            ammo--;
            
        }
        else
        {
            // Reached only when hasAmmo is false, so this condition is always true here.
            if (!isFiring || !hasAmmo())
            {
                // plays trigger sound for better feedback
                audioSource.PlayOneShot(triggerSound);
                holder.tryChangeWeapon();
                ammo = 0;
            }
        }
    }

    //plays the shoot sound when used
    protected virtual void playShootSound()
    {
        audioSource.PlayOneShot(shootSound);
    }

    // if ammo weapon and weapon is owned by player, update save file
    private void checkAmmoItem()
    {
        if (isAmmoWeapon && holder.tag == "Player")
        {
            // Saves ammo - 1 because the decrement happens after this call.
            SaveKeys.saveItemAmmo(this, ammo - 1);
        }
    }

    //spawns bullet
    public virtual void FireBullet()
    {
        // Layer is set after Instantiate, so the prefab's own layer applies until then.
        var muzzleClone = Instantiate(bulletToShoot, muzzle.position, muzzle.rotation);

        Bullet bullet = muzzleClone.GetComponent<Bullet>();

        //selects right layer, so bullets dont hurt its owner
        if (holder.tag == "Player")
        {
            muzzleClone.gameObject.layer = LayerMask.NameToLayer("BulletPlayer");
        }
        else
        {
            muzzleClone.gameObject.layer = LayerMask.NameToLayer("BulletEnemy");
        }

        // gets random spray
        var rand = Random.Range(-sprayValue, sprayValue);
        //sets velocity in direction of the weapon
        bullet.setInitialVelocity(transform.TransformDirection(new Vector2(1, rand)).normalized * bulletSpeed);

        // sets damage
        bullet.damage = GetDamage();
        // sets bounce and pierce stuff
        bullet.timesToBounce = getTimesToBounce();
        bullet.pierceLayers = pierceLayers;
        bullet.maxDistance = maxDistance;
        bullet.timesToPierce = timesToPierce;
    }
}
