/*
 * Sets a time limit that starts active. It completes after the main objective if the level timer
 * is within amountSeconds, and it builds its labels from that limit.
 */
using UnityEngine;

public class ObjectiveTime : Objective
{
    public int amountSeconds;

    void Start()
    {
        defaultStartState = true;
    }

    public override void checkCompletion()
    {
        // Dividing by amountSeconds turns the timer into a fraction of the limit; a result of 1 or
        // less passes.
        if(PFGameHandler.instance.statistikObject.levelTimer / amountSeconds <= 1 && !complete && PFGameHandler.instance.currentLevel.mainObjective.complete)
        {
            complete = true;

            //continue
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        // Limits of a minute or more are split into minutes and seconds: 90 gives Finish within 1
        // Minute and 30 Seconds, and 120 gives Finish within 2 Minutes.
        if(amountSeconds >= 60)
        {
            string ms = string.Empty;
            int minutes = (amountSeconds / 60);
            ms = string.Empty + minutes;

            string sec = string.Empty;
            int seconds = (amountSeconds % 60);
            sec = string.Empty + seconds;

            string min = " Minutes";
            if(minutes < 2)
            {
                min = " Minute";
            }

            string secs = " Seconds";
            if(seconds < 2)
            {
                secs = " Second";
            }

            if(seconds != 0)
            {
                return "Finish within " + ms + min + " and " + sec + secs;
            }
            else
            {
                return "Finish within " + ms + min;
            }
        }
        else
        {
            return "Complete the level within " + amountSeconds + " seconds";
        }
    }

    public override string getShortenedName()
    {
        // Reading the label also clears complete once the limit has run out, measured by
        // Time.timeSinceLevelLoad. The shown countdown is clamped at 0 and truncated.
        if(amountSeconds - Time.timeSinceLevelLoad < 0)
        {
            //if you already lost you still have to complete all other objectives
            //BECAUSE WHO WANTS LOSING PEOPLE TO FINISH QUICKLY!?
            complete = false;
        }
        return "Time: " + (int)Mathf.Max(0,(amountSeconds - Time.timeSinceLevelLoad));
    }
}
