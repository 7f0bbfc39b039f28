using UnityEngine;

public class Objective : MonoBehaviour
{
    // is set to the default start of state. (f.e., if you start standing, playerstanding objective
    [HideInInspector] public bool defaultStartState = false;

    [HideInInspector] public bool complete = false;

    [HideInInspector] public LastObjectiveIndicator lastObjectiveIndicator;

    public int Reward
    {
        //100 coins by default, scale slightly with difficulty
        get { return reward + (int) ((PFGameHandler.instance.globalDifficulty - 1) * .35005f * reward); }
        set { reward = value; }
    }

    [SerializeField] private int reward = 100;

    public virtual string getDisplayName()
    {
        // base class has no selfdefined name
        return "kek";
    }

    // floors names for objective display id want for longer missions
    public virtual string getShortenedName()
    {
        return "lel";
    }

    //simple, main objective complete. Side objectives are only complete if the mainObjective is solved and the mission deosnt end yet.
    public virtual void checkCompletion()
    {
        // World 6 is treated as the boss world, where side objectives are never reported.
        bool boss = PFGameHandler.instance.currentLevel.worldID == 6;
        Objective oneOfTheSideObjectives1 = PFGameHandler.instance.currentLevel.sideObjective1;
        Objective oneOfTheSideObjectives2 = PFGameHandler.instance.currentLevel.sideObjective2;

        // Completing the main objective also ends the level if a level is running.
        if (this == PFGameHandler.instance.currentLevel.mainObjective)
        {
            PFGameHandler.instance.ObjectiveCompleted(this);

            if (PFGameHandler.instance.isInLevel()) PFGameHandler.instance.LevelCompleted();
        }
        else if (this == oneOfTheSideObjectives1 && !boss)
        {
            PFGameHandler.instance.ObjectiveCompleted(this);
        }
        else if (this == oneOfTheSideObjectives2 && !boss)
        {
            PFGameHandler.instance.ObjectiveCompleted(this);
        }
    }

    // adds an icon, needed to lead the play to the exit at the end of every level.
    public LastObjectiveIndicator spawnObjectivePointer(int i)
    {
        // The pointer is created once and reused; later calls ignore the new sprite index.
        if (!lastObjectiveIndicator)
        {
            GameObject clone = Instantiate(Resources.Load("ObjectivePointer"), Vector3.zero,
                Quaternion.identity) as GameObject;
            lastObjectiveIndicator = clone.GetComponent<LastObjectiveIndicator>();
            lastObjectiveIndicator.setSprite(i);
        }

        return lastObjectiveIndicator;
    }
}
