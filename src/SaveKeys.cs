/// <summary>
/// Named save values kept in PFSaveData: cash, pixel coins, chests, item levels and ammo, and the
/// chosen character. The add calls take negative amounts to spend.
/// </summary>
public static class SaveKeys {

    public const string CASH = "cash";
    public const string PIXEL_COINS = "pixelCoins";
    public const string CHESTS = "chests";
    public const string CURRENT_CHARACTER = "currentCharacter";
    public const string PREFIX_ITEM_LEVEL = "itemLevel_";
    public const string PREFIX_ITEM_AMMO = "itemAmmo_";

    public static int getCash() {
        return PFSaveData.instance.getValue<int>(CASH);
    }

    public static void addCash(int amount) {
        PFSaveData.instance.saveValue(CASH, getCash() + amount);
    }

    public static int getPixelCoins() {
        return PFSaveData.instance.getValue<int>(PIXEL_COINS);
    }

    public static void addPixelCoins(int amount) {
        PFSaveData.instance.saveValue(PIXEL_COINS, getPixelCoins() + amount);
    }

    public static int getAmountChests() {
        return PFSaveData.instance.getValue<int>(CHESTS);
    }

    public static void addChest(int amount) {
        PFSaveData.instance.saveValue(CHESTS, getAmountChests() + amount);
    }

    /// <summary>
    /// The saved level of an item, by its identifier; an item never upgraded is at level 1.
    /// </summary>
    public static int getItemLevel(Item item) {
        return PFSaveData.instance.getValue<int>(PREFIX_ITEM_LEVEL + item.identifier, 1);
    }

    public static void setItemLevel(Item item, int level) {
        PFSaveData.instance.saveValue(PREFIX_ITEM_LEVEL + item.identifier, level);
    }

    public static void saveItemAmmo(Item item, int ammo) {
        PFSaveData.instance.saveValue(PREFIX_ITEM_AMMO + item.identifier, ammo);
    }

    public static int getItemAmmo(Item item) {
        return PFSaveData.instance.getValue<int>(PREFIX_ITEM_AMMO + item.identifier);
    }

    public static int getCurrentCharacterID() {
        return PFSaveData.instance.getValue<int>(CURRENT_CHARACTER);
    }
}
