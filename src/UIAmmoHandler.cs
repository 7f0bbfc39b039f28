/*
 * Shows ammo, item amount and weapon icons on the HUD for the player's current loadout. It
 * registers itself as PFGameHandler's ammo handler on Start. Update refreshes the texts each frame
 * and maps the "Pause" button to the pause button's click. switchWeapons asks the player to change
 * weapon and fades a "switching" text in and out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIAmmoHandler : MonoBehaviour {
    public Text ammoPrimary;
    public Text ammoSecondary;

    public Image imgPrimary;
    public Image imgSecondary;

    public Text switchingWeaponText;
    public Text amountItem;
    public Image imgItem;

    private WeaponBullet primaryWeapon;
    private Weapon secondaryWeapon;
    private Item item;

    public Button pauseButton;

    private void Start() {
        PFGameHandler.instance.ammoHandler = this;
    }

    /// <summary>
    /// The primary weapon is cast to WeaponBullet, so the cast throws if it is another type. The
    /// secondary weapon and the item must also exist, or their sprite reads fail.
    /// </summary>
    public void setWeapons() {
        primaryWeapon = (WeaponBullet)PFGameHandler.instance.player.getPrimaryWeapon();
        secondaryWeapon = PFGameHandler.instance.player.getSecondaryWeapon();
        item = PFGameHandler.instance.player.getItem();

        imgPrimary.sprite = primaryWeapon.GetComponent<SpriteRenderer>().sprite;
        imgSecondary.sprite = secondaryWeapon.GetComponent<SpriteRenderer>().sprite;
        imgItem.sprite = item.gameObject.GetComponent<SpriteRenderer>().sprite;
    }

    void Update() {
        if (primaryWeapon) {
            ammoPrimary.text = string.Empty + primaryWeapon.Ammo;

            // Infinite-ammo weapons and the "chainsaw" identifier show "inf". Other secondary
            // weapons only show a count when they are WeaponBullet.
            if (secondaryWeapon is WeaponInfiniteAmmo || secondaryWeapon.identifier == "chainsaw") {
                ammoSecondary.text = "inf";
            }
            else if (secondaryWeapon is WeaponBullet) {
                ammoSecondary.text = string.Empty + ((WeaponBullet)secondaryWeapon).Ammo;
            }
        }
        if (Input.GetButtonDown("Pause") && !PFGameHandler.instance.isInMenu()) {
            pauseButton.onClick.Invoke();
        }
        if (item) {
            // Damage items show their amount and consumables their charges; any other item type
            // shows "not impl.".
            if (item is ItemDamage) {
                amountItem.text = ((ItemDamage)item).amount + string.Empty;
            }
            else if (item is ItemConsumable) {
                amountItem.text = ((ItemConsumable)item).Charges + string.Empty;
            } else {
                amountItem.text = "not impl.";
            }
        }
    }

    public void switchWeapons() {
        // Stops a fade that is still running, so repeated switches restart the text from invisible
        // instead of overlapping.
        StopAllCoroutines();
        switchingWeaponText.enabled = false;

        PFGameHandler.instance.player.tryChangeWeapon();

        StartCoroutine(switchWeaponText());
    }

    IEnumerator switchWeaponText() {
        switchingWeaponText.enabled = true;

        float alpha = 0f;
        Color c = switchingWeaponText.color;

        c.a = alpha;

        while (alpha < 1f) {
            // Lerping toward 1.1 rather than 1 lets alpha pass 1 and end the loop. At 60 fps the
            // factor is about 0.16, so the first step goes from 0 to about 0.18. The fade-out
            // lerps toward −0.1 for the same reason.
            alpha = Mathf.Lerp(alpha, 1.1f, Time.deltaTime * 10f);

            c.a = alpha;
            switchingWeaponText.color = c;
            yield return null;
        }
        c.a = 1f;
        switchingWeaponText.color = c;
        alpha = 1f;
        // Holds the text fully visible for half a second before fading out.
        yield return new WaitForSeconds(0.5f);

        while (alpha > 0f) {
            alpha = Mathf.Lerp(alpha, -0.1f, Time.deltaTime * 10f);

            c.a = alpha;
            switchingWeaponText.color = c;
            yield return null;
        }
        c.a = 0f;
        switchingWeaponText.enabled = false;

    }

}
