/*
 * Counts destroyed transmission towers against the level's tower count and completes the objective
 * once the target is met; the short name shows the tally.
 */
using UnityEngine;

public class ObjectiveDestroyTower : Objective
{
    public override void checkCompletion()
    {
        // A level with zero towers completes on the first check, since 0 >= 0.
        if(PFGameHandler.instance.statistikObject.TowersDestroyed >= PFGameHandler.instance.currentLevel.towers && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all transmission towers.";
    }

    public override string getShortenedName()
    {
        return "Towers: "+PFGameHandler.instance.statistikObject.TowersDestroyed + "/" + PFGameHandler.instance.currentLevel.towers;
    }
}
