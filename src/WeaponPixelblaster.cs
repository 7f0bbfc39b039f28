using UnityEngine;

public class WeaponPixelblaster : WeaponBullet
{
    private void Start()
    {
        // Ammo mirrors the saved pixel coins at start; getAmmo reads the save again each call.
        Ammo = SaveKeys.getPixelCoins();
    }


    // For Boss Level - same as Ammo weapons
    public override int getAmmo()
    {
        return holder.tag == "Player" ? SaveKeys.getPixelCoins() : 2;
    }

    // decreases pixelcoins by 1
    public override void Use(PFCharacterMovement movementComponent)
    {
        base.Use(movementComponent);
        // Checked after the base shot, so the coin is spent only if coins remain after firing.
        if (hasAmmo()) SaveKeys.addPixelCoins(-1);
    }
}
