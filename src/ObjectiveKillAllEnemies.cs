/*
 * Tracks kills against the level's enemy count. When three or fewer enemies remain, each check
 * spawns a pointer and aims it at the closest living enemy. Reaching the count completes the
 * objective once.
 */
using UnityEngine;

public class ObjectiveKillAllEnemies : Objective
{
    public override void checkCompletion()
    {
        // With 12 enemies the pointer search begins at 9 kills and repeats on every later check,
        // even after completion.
        if(PFGameHandler.instance.statistikObject.EnemiesKilled >= (PFGameHandler.instance.currentLevel.enemies - 3))
        {
            LastObjectiveIndicator indicator = spawnObjectivePointer(0);

            //search for next enemy to the player
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            GameObject closestEnemy = null;
            float minDist = float.MaxValue;
            foreach(GameObject enemy in enemies)
            {
                float tmpDist = Vector3.Distance(enemy.transform.position, indicator.transform.position);
                // Only enemies with hitpoints above zero count, and distance is taken from the
                // pointer's own position.
                if(tmpDist < minDist && enemy.GetComponent<Hitpoints>().hitpoints > 0)
                {
                    minDist = tmpDist;
                    closestEnemy = enemy;
                }
            }

            if(closestEnemy)
            {
                indicator.PointObjectiveAt(closestEnemy.transform);
            }
        }

        if(PFGameHandler.instance.statistikObject.EnemiesKilled >= PFGameHandler.instance.currentLevel.enemies && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Kill all enemies.";
    }

    public override string getShortenedName()
    {
        return "Enemies "+PFGameHandler.instance.statistikObject.EnemiesKilled + "/" + PFGameHandler.instance.currentLevel.enemies;
    }
}
