using System.Collections.Generic;

/// <summary>
/// The on-screen buttons' state. Each IngameButton reports under its GameObject's name; the player
/// reads these names:
///   "Left", "Right" - walk; "Jump" - jump; "Shoot" - fire the current weapon;
///   "Item" - use the item; "Switch" - switch weapons.
/// While enabled is false every button reads as released (set on the player's death, set again
/// when a player spawns).
/// </summary>
public static class PFInput
{
    public static bool enabled = true;

    private static Dictionary<string, bool> buttons = new Dictionary<string, bool>();

    public static void setButtonState(string name, bool down)
    {
        buttons[name] = down;
    }

    public static bool getButton(string name)
    {
        bool down;
        return enabled && buttons.TryGetValue(name, out down) && down;
    }
}
