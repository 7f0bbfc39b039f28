/*
 * Adds aditionalDamage to the player damage modifier and aditionalSpray to the spray of each
 * weapon slot holding a WeaponBullet. Spray is added here, not multiplied.
 */
using UnityEngine;

public class PickupStubbi : PickupBase {

    public float aditionalDamage;
    public float aditionalSpray;

    public override void onActivated()
    {
        PFGameHandler.instance.PLAYERDAMAGE_MODIFIER += aditionalDamage;
        if (PFGameHandler.instance.player.getPrimaryWeapon() is WeaponBullet) {
            (PFGameHandler.instance.player.getPrimaryWeapon() as WeaponBullet).sprayValue += aditionalSpray;
        }
        if (PFGameHandler.instance.player.getSecondaryWeapon() is WeaponBullet) {
            (PFGameHandler.instance.player.getSecondaryWeapon() as WeaponBullet).sprayValue += aditionalSpray;
        }
    }
}
