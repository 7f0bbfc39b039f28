/*
 * Completes once the destroyed-vehicle count reaches the level's vehicle total, and shows progress
 * as destroyed/total.
 */
using UnityEngine;

public class ObjectiveDestroyAllCars : Objective
{
    //checks if all cars are destroyed
    public override void checkCompletion()
    {
        // The check uses >= rather than ==, so a count past the total still completes. A level
        // with zero vehicles completes on the first check.
        if (PFGameHandler.instance.statistikObject.VehiclesDestroyed >= PFGameHandler.instance.currentLevel.vehicles &&
            !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all cars.";
    }

    public override string getShortenedName()
    {
        return "Cars " + PFGameHandler.instance.statistikObject.VehiclesDestroyed + "/" +
               PFGameHandler.instance.currentLevel.vehicles;
    }
}
