/*
 * Completes once the destroyed-generator counter reaches the level's generator count, and reports
 * progress such as Generators 2/5.
 */
using UnityEngine;

public class ObjectiveDestroyAllGenerators : Objective
{
    public override void checkCompletion()
    {
        // The !complete guard passes to the base check only on the first call that meets the
        // target.
        if(PFGameHandler.instance.statistikObject.GeneratorsDestroyed >= PFGameHandler.instance.currentLevel.generators && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all oil generators.";
    }

    public override string getShortenedName()
    {
        return "Generators "+PFGameHandler.instance.statistikObject.GeneratorsDestroyed + "/" + PFGameHandler.instance.currentLevel.generators;
    }
}
