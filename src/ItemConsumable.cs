using UnityEngine;

/// <summary>
/// An item used up charge by charge; it cannot be used once no charge is left.
/// </summary>
public abstract class ItemConsumable : Item
{
    public int Charges;

    public override bool CanUse()
    {
        return base.CanUse() && Charges > 0;
    }
}
