/*
 * Completes when the found-hidden counter reaches the level's hidden count. Unlike the counting
 * objectives, its short label shows no progress.
 */
using UnityEngine;

public class ObjectiveHidden : Objective
{
    public override void checkCompletion()
    {
        if(PFGameHandler.instance.statistikObject.HiddenFound >= PFGameHandler.instance.currentLevel.hidden && !complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        return "Find the hidden Suitcase.";
    }

    public override string getShortenedName()
    {
        return "Hidden";
    }
}
