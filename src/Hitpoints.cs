using System;
using UnityEngine;

/// <summary>
/// Hitpoints of anything that can be hurt. Every hit that lands raises HitEvent; Death listens to
/// it and ends the object at 0 or below. Heals raise no event, since listeners treat it as a hit.
/// </summary>
public class Hitpoints : MonoBehaviour
{
    public float hitpoints = 3;
    public float maxHitpoints = 3;

    [Tooltip("No damage at all while set.")]
    public bool invincible = false;

    [Tooltip("The next hit does nothing and clears this flag.")]
    public bool nextHitImmune = false;

    [Tooltip("Seconds under water before the breath runs out.")]
    public float breathInSeconds = 10;

    [Tooltip("How many times a poison hits before it wears off.")]
    public int poisonTicks = 5;

    public event EventHandler<HitpointsEventArgs> HitEvent;

    private float poisonDamage;
    private float poisonIntervall;
    private float poisonTimer;
    private int poisonTicksLeft;

    /// <summary>
    /// Takes dmg off the hitpoints unless invincible, immune for this hit or already dead. The
    /// player's damage counts into the level statistics.
    /// </summary>
    public void ApplyDamage(float dmg, GameObject source)
    {
        if (invincible || hitpoints <= 0)
            return;
        if (nextHitImmune)
        {
            nextHitImmune = false;
            return;
        }

        hitpoints -= dmg;
        if (gameObject.tag == "Player")
        {
            PFGameHandler.instance.statistikObject.DamageTaken += dmg;
        }

        if (HitEvent != null)
        {
            HitEvent(this, new HitpointsEventArgs(hitpoints, source));
        }
    }

    /// <summary>
    /// Heals up to maxHitpoints; hitpoints already above it are left as they are.
    /// </summary>
    public void ApplyHeal(float amount, GameObject source)
    {
        if (hitpoints > 0 && hitpoints < maxHitpoints)
        {
            hitpoints = Mathf.Min(hitpoints + amount, maxHitpoints);
        }
    }

    /// <summary>
    /// Poisons this object: dmg every intervall seconds, poisonTicks times. A new poison replaces
    /// the running one.
    /// </summary>
    public void applyPoison(float dmg, float intervall)
    {
        poisonDamage = dmg;
        poisonIntervall = intervall;
        poisonTimer = intervall;
        poisonTicksLeft = poisonTicks;
    }

    void Update()
    {
        if (poisonTicksLeft <= 0)
            return;

        poisonTimer -= Time.deltaTime;
        if (poisonTimer <= 0)
        {
            poisonTimer += poisonIntervall;
            poisonTicksLeft--;
            ApplyDamage(poisonDamage, gameObject);
        }
    }
}
