using UnityEngine;

/// <summary>
/// An enemy's controller: answers the input calls with what its brain (Ai, AIStanding) set.
/// NPCs use no items and never switch weapons.
/// </summary>
public class PFNpcController : PFCharacterController
{
    [HideInInspector] public float horizontalInput;
    [HideInInspector] public bool jumpInput;
    [HideInInspector] public bool shootInput;

    public override float updateHorizontalMovement()
    {
        return horizontalInput;
    }

    public override bool wantsJump()
    {
        return jumpInput;
    }

    public override bool shouldShoot()
    {
        return shootInput;
    }

    public override bool wantUseItem()
    {
        return false;
    }

    public override bool wantSwitchWeapon()
    {
        return false;
    }
}
