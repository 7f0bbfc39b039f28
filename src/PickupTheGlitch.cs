/*
 * Turns the player upside down with a y scale of -1, replacing any earlier scale, and lifts it 1
 * unit.
 */
using UnityEngine;

public class PickupTheGlitch : PickupBase {

    public override void onActivated()
    {
        PFGameHandler.instance.player.transform.localScale = new Vector3(1, -1, 1);
        PFGameHandler.instance.player.transform.position += new Vector3(0,1,0);
    }
}
