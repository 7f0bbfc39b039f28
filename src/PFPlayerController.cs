using UnityEngine;

/// <summary>
/// The player's controller: answers the input calls from PFInput's on-screen buttons. Item and
/// Switch act once per press; the others act while held.
/// </summary>
public class PFPlayerController : PFCharacterController
{
    private bool itemWasDown;
    private bool switchWasDown;

    /// <summary>
    /// A new player turns input back on and registers itself, its Hitpoints and its movement with
    /// the game handler, which raises onPlayerSpawned.
    /// </summary>
    void Awake()
    {
        PFInput.enabled = true;
        PFGameHandler.instance.PlayerSpawned(this);
    }

    public override float updateHorizontalMovement()
    {
        float move = 0;
        if (PFInput.getButton("Left"))
            move -= 1;
        if (PFInput.getButton("Right"))
            move += 1;
        return move;
    }

    public override bool wantsJump()
    {
        return PFInput.getButton("Jump");
    }

    public override bool shouldShoot()
    {
        return PFInput.getButton("Shoot");
    }

    public override bool wantUseItem()
    {
        return pressed("Item", ref itemWasDown);
    }

    public override bool wantSwitchWeapon()
    {
        return pressed("Switch", ref switchWasDown);
    }

    // True only on the first call after the button went down.
    private bool pressed(string button, ref bool wasDown)
    {
        bool down = PFInput.getButton(button);
        bool result = down && !wasDown;
        wasDown = down;
        return result;
    }
}
