/*
 * Spawns objectToSpawn as a child of the player's first child, placed at offset in that child's
 * local space. When timer is positive the object is destroyed after timer seconds.
 */
using UnityEngine;

public class PickupInstantiate : PickupBase {

	public GameObject objectToSpawn;
    public float timer;
    public Vector3 offset;
    

    public override void onActivated() {
        GameObject go = Instantiate(objectToSpawn, PFGameHandler.instance.player.transform.GetChild(0));
        if (timer > 0)
        {
            Destroy(go, timer);
        }
        go.transform.localPosition = offset;
    }
}
