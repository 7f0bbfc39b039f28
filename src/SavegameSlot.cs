/// <summary>
/// The cloud save slots; a slot's save is named "slot_" followed by the slot's number.
/// </summary>
public enum SavegameSlot
{
    SLOT_1 = 1
}
