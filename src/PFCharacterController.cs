/*
 * Turns abstract input queries from subclasses into facing, shooting, item use and weapon
 * switching each frame. Start builds the loadout under weaponAnchor, taking it from LoadoutInfos
 * for the player and scaling the player's primary by its saved modification. Weapon swaps run
 * through a chain of Invoke delays, and isChangingWeapon blocks firing and further swaps until
 * EnableWeapon ends it.
 */
using UnityEngine;
using System;


public abstract class PFCharacterController : MonoBehaviour {

    public Weapon primarySlot;
    public Weapon secondarySlot;
    public Item itemSlot;
    public ItemPerk perkSlot;
    public Transform weaponAnchor;

    /// <summary>
    /// These are the live clones made in Start; the public slots above hold only the prefabs they
    /// are cloned from.
    /// </summary>
    private Weapon primaryWeapon;
    private Weapon secondaryWeapon;
    private Item item;
    private ItemPerk perk;

    /// <summary>
    /// currentWeapon is the one that fires. pendingWeapon holds the target of a swap until
    /// ChangeWeapon makes it current. isChangingWeapon is true from StartChangeWeapon until
    /// EnableWeapon.
    /// </summary>
    private Weapon currentWeapon;
    private Weapon pendingWeapon;
    private bool isChangingWeapon;

    private PFCharacterMovement movementComponent;

    public bool canMove = true;

    public abstract float updateHorizontalMovement();
    public abstract bool wantsJump();
    public abstract bool shouldShoot();
    public abstract bool wantUseItem();
    public abstract bool wantSwitchWeapon();

    private bool left;
    public bool isLeft
    {
        get
        {
            return left;
        }
        set
        {
            left = value;
        }
    }

    public Weapon CurrentWeapon
    {
        get
        {
            return currentWeapon;
        }
    }

    [SerializeField]
    private float viewDistance = 8.0f;

    public virtual void Update () 
    {
        if(canMove)
            transform.eulerAngles = new Vector3(0, left ? 180 : 0, 0);
        // Firing is suppressed for the whole swap chain, including the equip delay after the new
        // weapon becomes visible.
        if(shouldShoot() && !isChangingWeapon)
        {
            currentWeapon.Interact(movementComponent);
        }
        if(wantUseItem() && item)
        {
            // An empty itemSlot leaves item null, so nothing is used.
            item.Interact(movementComponent);
        }

        if(wantSwitchWeapon())
        {
            PFGameHandler.instance.ammoHandler.switchWeapons();
        }
    }

    public virtual void Start ()
    {
        movementComponent = GetComponent<PFCharacterMovement>();

        // The loadout replaces the inspector slots only for the object tagged Player, and only
        // when both weapons are set. Item and perk are copied even if null, which then skips their
        // instantiation below.
        if(LoadoutInfos.instance != null && LoadoutInfos.instance.primaryWeapon != null && LoadoutInfos.instance.secondaryWeapon != null && gameObject.tag.Equals("Player"))
        {
            primarySlot = LoadoutInfos.instance.primaryWeapon;
            secondarySlot = LoadoutInfos.instance.secondaryWeapon;
            itemSlot = LoadoutInfos.instance.item;
            perkSlot = LoadoutInfos.instance.perk;
        }

        if(primarySlot)
        {
            primaryWeapon = Instantiate(primarySlot.gameObject, weaponAnchor.position, weaponAnchor.rotation).GetComponent<Weapon>();
            primaryWeapon.transform.parent = weaponAnchor;
            primaryWeapon.holder = this;
            if(this.tag == "Player")
            {
                primaryWeapon.PlayerStart();

                ItemModifications modifications = primaryWeapon.GetComponent<ItemModifications>();
                if(modifications && MainUIHandler.instance)
                {
                    // Each rolled stat picks a multiplier between the parent modification's min
                    // and max percentages. With minAmmoPerc 0.8, maxAmmoPerc 1.2 and a roll of
                    // 0.25, the multiplier is 0.9, so a maxAmmo of 30 becomes 27.
                    ItemContainer.Modification ourModification = modifications.loadCurrentModification();
                    ItemContainer.BaseModification parentModification = MainUIHandler.instance.itemContainer.baseModifications[ourModification.parentModification];

                    // This cast requires a player primary carrying ItemModifications to be a
                    // WeaponBullet.
                    WeaponBullet bulletWeapon = (WeaponBullet)primaryWeapon;
                    bulletWeapon.maxAmmo = (int)(Mathf.Lerp(parentModification.minAmmoPerc, parentModification.maxAmmoPerc, ourModification.rolledStats[0]) * bulletWeapon.maxAmmo);
                    // Ammo is refilled to the scaled maximum here, but ItemInfoAmmo below can
                    // overwrite it.
                    bulletWeapon.Ammo = bulletWeapon.maxAmmo;
                    bulletWeapon.baseDamage = Mathf.Lerp(parentModification.minDMGPerc, parentModification.maxDMGPerc, ourModification.rolledStats[1]) * bulletWeapon.baseDamage;
                    bulletWeapon.cooldown = Mathf.Lerp(parentModification.minCooldownPerc, parentModification.maxCooldownPerc, ourModification.rolledStats[2]) * bulletWeapon.cooldown;
                    bulletWeapon.sprayValue = Mathf.Lerp(parentModification.minAccPerc, parentModification.maxAccPerc, ourModification.rolledStats[3]) * bulletWeapon.sprayValue;
                    bulletWeapon.maxDistance = Mathf.Lerp(parentModification.minDistPerc, parentModification.maxDistPerc, ourModification.rolledStats[4]) * bulletWeapon.maxDistance;
                    bulletWeapon.timesToPierce = ourModification.piercing;
                    // Piercing shots pass only through the Enemy layer; with no piercing, the
                    // prefab's pierceLayers is left as it is.
                    if(ourModification.piercing > 0)
                        ((WeaponBullet)primaryWeapon).pierceLayers = (1 << LayerMask.NameToLayer("Enemy"));
                    bulletWeapon.timesToBounce = ourModification.bouncy;
                    primaryWeapon.GetComponent<SpriteRenderer>().sprite = ourModification.sprite;
                }
            }
            // This runs after the modification block, so a stored ammo count wins over the
            // refilled maximum.
            ItemInfoAmmo ammoComp = primaryWeapon.GetComponent<ItemInfoAmmo>();
            if(ammoComp && primaryWeapon is WeaponBullet)
            {
                ((WeaponBullet)primaryWeapon).Ammo = ammoComp.getCurrentAmmo();
            }
        }

        if(secondarySlot != null)
        {
            secondaryWeapon = Instantiate(secondarySlot.gameObject, weaponAnchor.position, weaponAnchor.rotation).GetComponent<Weapon>();
            secondaryWeapon.transform.parent = weaponAnchor;
            // The secondary starts hidden, so only the current weapon is active.
            secondaryWeapon.gameObject.SetActive(false);
            secondaryWeapon.holder = this;
            if(this.tag == "Player")
                secondaryWeapon.PlayerStart();
        }

        if(itemSlot != null)
        {
            item = Instantiate(itemSlot.gameObject, weaponAnchor.position, weaponAnchor.rotation).GetComponent<Item>();
            item.transform.parent = weaponAnchor;
            item.holder = this;
            // Item and perk are held but not drawn, because their sprite renderers are turned off.
            item.GetComponent<SpriteRenderer>().enabled = false;
        }

        if(perkSlot != null)
        {
            perk = Instantiate(perkSlot.gameObject, weaponAnchor.position, weaponAnchor.rotation).GetComponent<ItemPerk>();
            perk.transform.parent = weaponAnchor;
            perk.holder = this;
            perk.applyPerk();
            perk.GetComponent<SpriteRenderer>().enabled = false;
        }

        // With no current weapon yet, this skips the unequip delay and equips the primary
        // directly, but shooting still waits for its equipTime. A null primary leaves the
        // character without a current weapon.
        StartChangeWeapon(primaryWeapon);

        if(gameObject.tag != "Player")
        {
            if(primaryWeapon is WeaponBullet){((WeaponBullet)primaryWeapon).fullAuto = true;}
        }
        if(primaryWeapon && gameObject.tag == "Player")
        {
            // Only the player with a primary informs the ammo handler, and only after both weapons
            // exist.
            PFGameHandler.instance.ammoHandler.setWeapons();
        }
    }

    /// <summary>
    /// Toggles between primary and secondary. The request is ignored mid-swap or when the other
    /// weapon is missing or has no ammo; if currentWeapon is neither, nothing happens.
    /// </summary>
    public void tryChangeWeapon()
    {
        //you are currently changing weapons
        if(isChangingWeapon) {return;}

        //switch to secondary
        if(currentWeapon == primaryWeapon)
        {
            if(secondaryWeapon != null && secondaryWeapon.hasAmmo())
            {
                StartChangeWeapon(secondaryWeapon);
            }
        }
        //switch to primary
        else if(currentWeapon == secondaryWeapon)
        {
            if(primaryWeapon != null && primaryWeapon.hasAmmo())
            {
                StartChangeWeapon(primaryWeapon);
            }
        }
    }

    /// <summary>
    /// Locks swapping and firing, then either waits out the current weapon's unEquipTime or swaps
    /// at once when nothing is held. A null weapon returns before locking.
    /// </summary>
    private void StartChangeWeapon(Weapon weapon)
    {
        if(weapon == null)
            return;
        pendingWeapon = weapon;
        isChangingWeapon = true;

        if(currentWeapon != null)
        {
            PutDownWeapon();
        }
        else
        {
            ChangeWeapon();
        }
    }

    void PutDownWeapon()
    {
        // Invoke looks up ChangeWeapon by name, so renaming that method breaks the swap. A full
        // swap locks for unEquipTime plus equipTime, for example 0.3 + 0.5 = 0.8 seconds.
        Invoke("ChangeWeapon", currentWeapon.unEquipTime);
    }

    void PutUpWeapon()
    {
        currentWeapon.gameObject.SetActive(true);
        Invoke("EnableWeapon", currentWeapon.equipTime);
    }

    void EnableWeapon()
    {
        isChangingWeapon = false;
    }

    /// <summary>
    /// Hides the old weapon before the pending one becomes current, so only one is active at a
    /// time.
    /// </summary>
    void ChangeWeapon()
    {
        if(currentWeapon != null)
        {
            currentWeapon.gameObject.SetActive(false);
        }
        currentWeapon = pendingWeapon;
        PutUpWeapon();
    }

    public Weapon getPrimaryWeapon()
    {
        return primaryWeapon;
    }
    public Weapon getSecondaryWeapon()
    {
        return secondaryWeapon;
    }
    public Item getItem()
    {
        return item;
    }
    public ItemPerk getPerk()
    {
        return perk;
    }
}
