/*
 * Completes the objective once destroyed police cars reach the level's police-car count, and shows
 * the tally as Police x/y.
 */
using UnityEngine;

public class ObjectiveDestroyPoliceCars : Objective
{
    public override void checkCompletion()
    {
        // Guarded by complete so the base check fires only once.
        if(PFGameHandler.instance.statistikObject.PolicecarsDestroyed >= PFGameHandler.instance.currentLevel.policeCars && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all police cars.";
    }

    public override string getShortenedName()
    {
        return "Police "+PFGameHandler.instance.statistikObject.PolicecarsDestroyed + "/" + PFGameHandler.instance.currentLevel.policeCars;
    }
}
