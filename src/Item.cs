using UnityEngine;

/// <summary>
/// Something a character holds and uses: weapons, thrown items and perks. Interact uses it when
/// CanUse allows and then restarts the cooldown; Update counts the cooldown down.
/// </summary>
public abstract class Item : MonoBehaviour
{
    [Tooltip("Names the item in the save data (level, ammo).")]
    public string identifier;
    public float cooldown;

    [HideInInspector] public PFCharacterController holder;
    [HideInInspector] public int level = 1;

    protected float cooldownCounter;

    /// <summary>
    /// Reads the saved level here, since weapons use it in their own Awake.
    /// </summary>
    public virtual void Awake()
    {
        level = SaveKeys.getItemLevel(this);
    }

    public virtual void Update()
    {
        if (cooldownCounter > 0)
            cooldownCounter -= Time.deltaTime;
    }

    public void Interact(PFCharacterMovement movementComponent)
    {
        if (CanUse())
        {
            Use(movementComponent);
            cooldownCounter = getCooldown();
        }
    }

    public virtual bool CanUse()
    {
        return cooldownCounter <= 0;
    }

    public abstract void Use(PFCharacterMovement movementComponent);

    public float getCooldown()
    {
        return cooldown;
    }
}
