/*
 * Once activated, every hit on the player has a percent-in-100 chance to set the player's
 * nextHitImmune flag.
 */
using UnityEngine;
using System;

public class PickupImmunePercentage : PickupBase
{
    public float percent;

    public override void onActivated()
    {
        PFGameHandler.instance.playerHP.HitEvent += OnHit;
    }
    void OnDisable(){
        // Skips unsubscribing when the player's Hitpoints no longer exists.
        if(PFGameHandler.instance.playerHP){
            PFGameHandler.instance.playerHP.HitEvent -= OnHit;
        }
    }

    void OnHit(object source, HitpointsEventArgs args){
        // Random.value lies in [0,1], so percent 25 needs a value above 0.75, about a one-in-four
        // chance.
        if(UnityEngine.Random.value > 1-(percent/100)){
            PFGameHandler.instance.playerHP.nextHitImmune = true;
        }
    }
}
