using UnityEngine;

/// <summary>
/// An item carried for a lasting effect: its holder applies it once when spawned and never uses it.
/// </summary>
public abstract class ItemPerk : Item
{
    public abstract void applyPerk();

    public override void Use(PFCharacterMovement movementComponent)
    {
    }
}
