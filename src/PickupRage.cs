/*
 * For time seconds, sets the player damage multiplier to 1 + percent/100 (50 gives 1.5), replacing
 * rather than stacking on the old value. Afterwards it restores the saved value and removes the
 * pickup.
 */
using UnityEngine;

public class PickupRage : PickupBase
{
    public float percent;
    public float time;
    private float previousMultiplier;
    public override void onActivated()
    {
        previousMultiplier = PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER;
        PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER = 1+percent/100;
        Invoke("Reset",time);
    }

    void Reset(){
        PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER = previousMultiplier;
        Remove();
    }
}
