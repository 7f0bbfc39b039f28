/*
 * Tracks crate destruction for the level. Once three or fewer crates remain, a pointer is shown
 * and aimed at the nearest crate that still has hitpoints. When every crate is destroyed,
 * completion is reported once.
 */
using UnityEngine;

public class ObjectiveDestroyAllCrates : Objective
{
    //extreme hand written :)
    public override void checkCompletion()
    {
        // if only three crates are left, the pointer starts pointing at them
        if (PFGameHandler.instance.statistikObject.CratesDestroyed >= PFGameHandler.instance.currentLevel.crates - 3)
        {
            // spawnObjectivePointer creates the indicator only on its first call and returns the
            // cached one afterwards, so calling it on every check is cheap. With 10 crates, the
            // pointer appears once 7 have been destroyed.
            LastObjectiveIndicator lastObjectiveIndicator = spawnObjectivePointer(2);

            //find nearest crate to pointer
            GameObject[] crates = GameObject.FindGameObjectsWithTag("Crate");
            GameObject closestCrate = null;
            float shortestDistance = float.MaxValue;

            foreach (GameObject crate in crates)
            {
                float dist = Vector3.Distance(crate.transform.position,
                    lastObjectiveIndicator.transform.position);
                // Tagged crates at zero hitpoints are skipped, so a dying crate isn't targeted.
                if (dist < shortestDistance && crate.GetComponent<Hitpoints>().hitpoints >0)
                {
                    closestCrate = crate;
                    shortestDistance = dist;
                }
            }

            // If no live crate is found, the pointer is not re-aimed.
            if (closestCrate)
            {
                lastObjectiveIndicator.PointObjectiveAt(closestCrate.transform);
            }
        }

        //all crates destroyed
        if (PFGameHandler.instance.statistikObject.CratesDestroyed >= PFGameHandler.instance.currentLevel.crates &&
            !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Destroy all crates.";
    }

    public override string getShortenedName()
    {
        return "Crates " + PFGameHandler.instance.statistikObject.CratesDestroyed + "/" +
               PFGameHandler.instance.currentLevel.crates;
    }
}
