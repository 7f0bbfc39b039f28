/*
 * Completes when bosses killed reach the level's boss count, then hands off to the base check
 * once; the short label is the fixed word Boss.
 */
using UnityEngine;

public class ObjectiveKillBoss : Objective
{
    public override void checkCompletion()
    {
        if(PFGameHandler.instance.statistikObject.BossesKilled >= PFGameHandler.instance.currentLevel.bosses && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Kill the boss";
    }

    public override string getShortenedName()
    {
        return "Boss";
    }
}
