using UnityEngine;

/// <summary>
/// Is an item.
/// </summary>
public abstract class Weapon : Item
{
    [Header("General")]
    public float baseDamage;
    public Vector2 weaponOffset;
    public Transform muzzle;
    public float equipTime;
    public float unEquipTime;

    [Header("NPC Specific")] public float npcDamage;

    [Header("Sound")]
    public AudioClip shootSound;
    public AudioClip equipSound;
    protected AudioSource audioSource;

    private CameraFollow cameraScript;

    [HideInInspector]public bool isFiring;

    public abstract bool hasAmmo();

    public override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
    }

    // is called by player when you pick up the weapon, so the equip sound sounds :)
    public virtual void PlayerStart()
    {
        if (audioSource.enabled && audioSource.gameObject.activeSelf)
        {
            audioSource.PlayOneShot(equipSound);
        }
    }

    // calculates damage, because some weapons might do different damage for player and npc
    public float GetDamage()
    {
        // Player damage scales with level before the flat modifier and multiplier apply, e.g. base
        // 10 at level 2 gives 10 * 1.1 = 11, then (11 + modifier) * multiplier.
        if (holder.tag == "Player") return (baseDamage * (0.8f + level * 0.15f) + PFGameHandler.instance.PLAYERDAMAGE_MODIFIER) * PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER;
        // NPC damage grows by half of itself per difficulty step above 1, e.g. npcDamage 4 at
        // difficulty 3 gives 4 * 1 + 4 = 8.
        return (npcDamage * ((PFGameHandler.instance.globalDifficulty - 1) * 0.5f)) + npcDamage;
    }

    public void AddDamage(float damage)
    {
        baseDamage += damage;
    }

    public override void Update()
    {
        base.Update();
        // Re-applied every frame so subclasses that change weaponOffset, such as recoil, move the
        // weapon.
        transform.localPosition = weaponOffset;
    }

    //gets called after update (so firing dosnt stop for a frame after weapon is used!)
    public virtual void LateUpdate()
    {
        // Runs after Update so CanUse and Use in the same frame still see last frame's trigger
        // state.
        isFiring = holder.shouldShoot();
    }

    // shakes screen. Very hand.
    protected virtual void shakeScreen()
    {
        // The first call caches the camera script, and every call shakes.
        if (!cameraScript)
            cameraScript = Camera.main.GetComponent<CameraFollow>();
        cameraScript.shakeCamera(.125f, 0.075f);
    }
}
