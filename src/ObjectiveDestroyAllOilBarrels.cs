/*
 * Tracks destroyed oil barrels against the level total. Once three or fewer remain, each check
 * also spawns a pointer and aims it at the nearest barrel still alive. Reaching the total
 * completes the objective once.
 */
using UnityEngine;

public class ObjectiveDestroyAllOilBarrels : Objective
{
    public override void checkCompletion()
    {
        // With 10 barrels the pointer starts at 7 destroyed. This block has no complete guard, so
        // it runs on every check past that point.
        if(PFGameHandler.instance.statistikObject.OilBarrelsDestroyed >= (PFGameHandler.instance.currentLevel.oilBarrels - 3))
        {
            LastObjectiveIndicator indicator = spawnObjectivePointer(1);

            //search for next oil barrel to the player
            GameObject[] barrels = GameObject.FindGameObjectsWithTag("OilBarrel");
            GameObject closestBarrel = null;
            float minDist = float.MaxValue;
            foreach(GameObject barrel in barrels)
            {
                float tmpDist = Vector3.Distance(barrel.transform.position, indicator.transform.position);
                // Distance is measured from the pointer's position, and barrels with zero
                // hitpoints are skipped; if none qualify, the pointer is not aimed.
                if(tmpDist < minDist && barrel.GetComponent<Hitpoints>().hitpoints > 0)
                {
                    minDist = tmpDist;
                    closestBarrel = barrel;
                }
            }

            if(closestBarrel)
            {
                indicator.PointObjectiveAt(closestBarrel.transform);
            }
        }

        if(PFGameHandler.instance.statistikObject.OilBarrelsDestroyed >= PFGameHandler.instance.currentLevel.oilBarrels && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all oil barrels.";
    }

    public override string getShortenedName()
    {
        return "Oilbarrels "+PFGameHandler.instance.statistikObject.OilBarrelsDestroyed + "/" + PFGameHandler.instance.currentLevel.oilBarrels;
    }
}
