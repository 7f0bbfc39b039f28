/*
 * While enabled, refreshes the four loadout button images every 0.3 seconds from LoadoutInfos.
 * Each image copies the SpriteRenderer sprite of the selected primary weapon, secondary weapon,
 * item or perk.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadoutButtonImages : MonoBehaviour {

    public Image imgPrimary;
    public Image imgSecondary;
    public Image imgItem;
    public Image imgPerk;

    void OnEnable() {
        // Polling catches loadout changes without any event; OnDisable cancels it, so it runs only
        // while the buttons are visible.
        InvokeRepeating("UpdateImages", 0f, 0.3f);
    }

    void OnDisable() {
        CancelInvoke("UpdateImages");
    }

    void UpdateImages() {
        // Does nothing until LoadoutInfos exists; empty slots keep their previous sprite.
        if (!LoadoutInfos.instance)
            return;
        
        if (LoadoutInfos.instance.primaryWeapon) {
            imgPrimary.sprite = LoadoutInfos.instance.primaryWeapon.GetComponent<SpriteRenderer>().sprite;
        }

        //If weapon has a modification, display modification sprite
        if (LoadoutInfos.instance.primaryWeapon) {
            ItemModifications itemMods = LoadoutInfos.instance.primaryWeapon.GetComponent<ItemModifications>();
            if (itemMods) {
                imgPrimary.sprite = itemMods.loadCurrentModification().sprite;
            }
        }

        if (LoadoutInfos.instance.secondaryWeapon) {
            imgSecondary.sprite = LoadoutInfos.instance.secondaryWeapon.GetComponent<SpriteRenderer>().sprite;
        }

        if (LoadoutInfos.instance.item) {
            imgItem.sprite = LoadoutInfos.instance.item.GetComponent<SpriteRenderer>().sprite;
        }

        if (LoadoutInfos.instance.perk) {
            imgPerk.sprite = LoadoutInfos.instance.perk.GetComponent<SpriteRenderer>().sprite;
        }

    }
}
