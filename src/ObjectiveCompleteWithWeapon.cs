using UnityEngine;

public class ObjectiveCompleteWithWeapon : Objective
{
    //weapon type to compelte with
    public Weapon weapon;

    public override void checkCompletion()
    {
        //checks if main objective is complete. If you are using the right weapon, the level is finished.
        if (weapon.identifier == PFGameHandler.instance.player.primarySlot.identifier && !complete &&
            PFGameHandler.instance.currentLevel.mainObjective.complete)
        {
            complete = true;
            base.checkCompletion();
        }
    }

    public override string getDisplayName()
    {
        // Requires an ItemInfo on the weapon's object.
        return "Complete the level with: " + weapon.gameObject.GetComponent<ItemInfo>().displayName;
    }

    public override string getShortenedName()
    {
        return "W: " + weapon.gameObject.GetComponent<ItemInfo>().displayName;
    }
}
