/*
 * Applies a one-shot bundle of stat changes on activation. Additive fields default to 0 and
 * multipliers to 1, so unset fields leave a stat as it is. Range and spray change only on
 * WeaponBullet slots. The movement multiplier scales acceleration, air movement, braking and top
 * speed together. The hitpoint, heal, cash and pixel-coin steps run only for nonzero values, and
 * repeated pickups compound the multipliers.
 */
using UnityEngine;

public class PickupImproveStats : PickupBase
{
    public float add_weaponDmg;
    public float add_bulletDist;
    [Header("Hitpoints")]
    public float add_maxHitPoints;
    public float heal_hitpoints;
    [Header("Financial")]
    public int add_cash;
    public int add_pixelcoins;

    [Header("Weapon")]
    public float multip_weaponCooldown = 1.0f;
    public float mult_spray = 1.0f;

    [Header("Player Move Stuff")]
    public float multip_playerMovespeed = 1.0f;
    public float multip_playerJumpheight = 1.0f;

    public override void onActivated()
    {
        Weapon primary = PFGameHandler.instance.player.getPrimaryWeapon();
        Weapon secondary = PFGameHandler.instance.player.getSecondaryWeapon();
        PFCharacterMovement playerMove = PFGameHandler.instance.playerMovementComponent;
        Hitpoints playerHit = PFGameHandler.instance.playerHP;
        // Both weapon slots must hold a weapon. A multiplier of 0.8 gives a 20% shorter cooldown.
        primary.cooldown *= multip_weaponCooldown;
        secondary.cooldown *= multip_weaponCooldown;
        if (primary is WeaponBullet)
        {
            (primary as WeaponBullet).maxDistance += add_bulletDist;
            (primary as WeaponBullet).sprayValue *= mult_spray;
        }
        if (secondary is WeaponBullet)
        {
            (secondary as WeaponBullet).maxDistance += add_bulletDist;
            (secondary as WeaponBullet).sprayValue *= mult_spray;
        }
        //DMG Stuff
        PFGameHandler.instance.PLAYERDAMAGE_MODIFIER += add_weaponDmg;
        //Pixelman Stuff
        playerMove.Acceleration *= multip_playerMovespeed;
        playerMove.AirMovementFactor *= multip_playerMovespeed;
        playerMove.BreakForce *= multip_playerMovespeed;
        playerMove.MaxSpeed *= multip_playerMovespeed;
        playerMove.JumpStrength *= multip_playerJumpheight;

        if (add_maxHitPoints!=0)
        {
            // Max hitpoints never drop below 1, and current hitpoints rise only with positive
            // increases. For example, max 5 with +2 gives max 7 and +2 current, while -10 gives
            // max 1 and leaves current unchanged.
            playerHit.maxHitpoints = Mathf.Max(1, playerHit.maxHitpoints + add_maxHitPoints);
            playerHit.hitpoints += Mathf.Max(0, add_maxHitPoints);
            // Needs an active object named HealthBar with a HealthBarHandler to refresh the
            // display.
            GameObject.Find("HealthBar").GetComponent<HealthBarHandler>().UpdateHp();
        }
        if (heal_hitpoints != 0)
        {
        	PFGameHandler.instance.playerHP.ApplyHeal(heal_hitpoints, this.gameObject);
        }

        if (add_cash != 0)
        {
            // Cash goes both into the saved total and into this run's statistics.
            SaveKeys.addCash(add_cash);
            PFGameHandler.instance.statistikObject.CashCollected += add_cash;
        }
        if (add_pixelcoins != 0)
        {
            PluginAnalytics.PixelCoinsPickup(add_pixelcoins);
            SaveKeys.addPixelCoins(add_pixelcoins);
        }
    }
}
