/*
 * Once activated, heals the player by healAmount on every enemy kill. It subscribes to the kill
 * event on activation and unsubscribes when disabled.
 */
using UnityEngine;
using System;
public class PickupHpOnKill : PickupBase
{
    public float healAmount;

    void OnDisable(){
        // Unsubscribes only if activation actually subscribed.
        if(isActivated()){
            PFGameHandler.instance.statistikObject.EnemieKilledEvent -= Heal;
        }
    }
    public override void onActivated()
    {
        PFGameHandler.instance.statistikObject.EnemieKilledEvent += Heal;
    }

    public void Heal(object source, EventArgs args){
        PFGameHandler.instance.playerHP.ApplyHeal(healAmount, null);
    }
}
