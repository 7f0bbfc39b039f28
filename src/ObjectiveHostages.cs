/*
 * Completes once freed hostages reach the level's hostage count, showing progress as Hostages x/y;
 * the complete flag keeps the base check from repeating.
 */
using UnityEngine;

public class ObjectiveHostages : Objective
{
    public override void checkCompletion()
    {
        if(PFGameHandler.instance.statistikObject.HostagesFreed >= PFGameHandler.instance.currentLevel.hostages && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Free all Hostages.";
    }

    public override string getShortenedName()
    {
        return "Hostages "+PFGameHandler.instance.statistikObject.HostagesFreed + "/" + PFGameHandler.instance.currentLevel.hostages;
    }
}
