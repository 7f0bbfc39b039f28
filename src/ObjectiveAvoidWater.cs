/*
 * Side objective that completes only when the main objective is done and the player hasn't fallen
 * into water; falling in clears the completed flag.
 */
using UnityEngine;

public class ObjectiveAvoidWater : Objective
{
    void Start()
    {
        defaultStartState = true;
    }
    
    public override void checkCompletion()
    {
        if (PFGameHandler.instance.statistikObject.FellInWater)
        {
            complete = false;
        }

        if (!PFGameHandler.instance.statistikObject.fellInWater && !complete &&
            PFGameHandler.instance.currentLevel.mainObjective.complete)
        {
            complete = true;
            // The complete flag keeps the base class from reporting the same completion twice.
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Don't touch the water!";
    }

    public override string getShortenedName()
    {
        return "Water";
    }
}
