/*
 * A bonus objective that starts active and completes only after the main objective, provided
 * damageTaken is still zero or below.
 */
using UnityEngine;

public class ObjectiveNoDamage : Objective
{
    void Start()
    {
        //this objective is always activeted
        defaultStartState = true;

        // Each player spawn subscribes that player's Hitpoints, so a respawned player is watched
        // too.
        PFGameHandler.instance.onPlayerSpawned += Instance_onPlayerSpawned;
    }

    private void Instance_onPlayerSpawned(PFPlayerController p)
    {
        p.GetComponent<Hitpoints>().HitEvent += ObjectiveNoDamage_HitEvent;
    }

    private void ObjectiveNoDamage_HitEvent(object sender, HitpointsEventArgs e)
    {
        //reset this objective if it was previously completed
        complete = false;
    }

    public override void checkCompletion()
    {
        // A hit clears complete, so a later check can set it again only while damageTaken stays at
        // or below zero.
        if(PFGameHandler.instance.statistikObject.damageTaken <= 0 && !complete && PFGameHandler.instance.currentLevel.mainObjective.complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Don't take damage.";
    }

    public override string getShortenedName()
    {
        return "Take no dmg";
    }
}
