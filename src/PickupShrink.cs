/*
 * Multiplies the player's scale on all three axes by factor, so 0.5 halves the player and repeated
 * pickups compound.
 */
using UnityEngine;

public class PickupShrink : PickupBase {

	public float factor;

    public override void onActivated() {
        Vector3 newScale = PFGameHandler.instance.player.transform.localScale;
        newScale.x *= factor;
        newScale.y *= factor;
        newScale.z *= factor;
        PFGameHandler.instance.player.transform.localScale = newScale;
    }
}
