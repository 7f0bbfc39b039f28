using UnityEngine;

/// <summary>
/// Shop info of a weapon whose ammo is bought: its ammo is kept in the save data (the weapon saves
/// it on each shot) and the loadout starts the weapon with it.
/// </summary>
public class ItemInfoAmmo : ItemInfo
{
    public int getCurrentAmmo()
    {
        return SaveKeys.getItemAmmo(GetComponent<Item>());
    }
}
