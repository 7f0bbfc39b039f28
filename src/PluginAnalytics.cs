/*
 * Reports player activity to GameAnalytics through static methods, each of which maps one game
 * event to one or more SDK calls. Design events use colon-separated paths, such as
 * "Gameplay:Levels:3:Start" for level 3. Resource events record currency or items entering
 * (Source) or leaving (Sink) the economy. Business events record real-money purchases together
 * with the store receipt. The purchase methods first unpack the receipt into the store's signed
 * JSON and signature, and the character lookups read display names from the main UI's item
 * container.
 */
using UnityEngine;
using System;


public class PluginAnalytics : MonoBehaviour
{

    /// <summary>
    /// Each of these window methods sends one fixed design event with no value.
    /// </summary>
    public static void PixelCoinsWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:PixelcoinsShop:Enter");
    }

    public static void HardmodeWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:HardmodeWindow:Enter");
    }

    public static void DealWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:DealWindow:IndicatorEnter");
    }

    public static void DealWindowDontShowAgain()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:DealWindow:DontShowAgain");
    }

    public static void ChestWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:ChestWindow:IndicatorEnter");
    }

    public static void KeyShopOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:ChestWindow:KeyShop:Enter");
    }

    public static void ChestReward(string name)
    {
        // The reward name becomes the last path segment, so "Gold" yields
        // "UI:ChestWindow:Reward:Gold".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:ChestWindow:Reward:" + name);
    }

    public static void DesertArenaWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Arena:DesertArena:WindowEnter");
    }

    public static void PixelArenaWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Arena:PixelArena:WindowEnter");
    }

    public static void ArenaShopEntered()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Arena:Shop:Enter");
    }

    public static void WareHouseWindowOpened()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:WindowEnter");
    }

    public static void WareHouseWindowOpenedIndicator()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:IndicatorEnter");
    }

    public static void WareHouseStarted()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:WarehouseStarted");
    }

    public static void WarehouseShopEntered()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:Shop:Enter");
    }

    public static void WareHouseAdStarted()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:Misc:WarehouseAdStarted");
    }

    public static void WareHouseAdFinished()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI:Warehouse:Misc:WarehouseAdFinished");
    }

    public static void KeyChestUsed()
    {
        // Opening a chest with a key uses up both a chest and a key, so two sinks of one each are
        // recorded.
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Chest", 1, "ChestOpening", "KeyChestOpen");
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "ChestKey", 1, "ChestOpening", "KeyChestOpen");
    }

    public static void FreeChestUsed()
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Chest", 1, "ChestOpening", "FreeChestOpen");
    }

    public static void ChestPickup()
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Chest", 1, "Gameplay", "Pickup");
    }

    public static void PixelCoinsPickup(int amount)
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Pixelcoins", amount, "Gameplay", "Pickup");
    }

    /// <summary>
    /// Mirrors the outer receipt JSON, whose Payload field holds a second JSON document as a
    /// string.
    /// </summary>
    [System.Serializable]
    private struct GooglePurchaseReceipt
    {
        public String Payload;
    }

    /// <summary>
    /// Mirrors that inner document: the store's purchase JSON and its signature, both passed on
    /// unchanged to the business event.
    /// </summary>
    [System.Serializable]
    private struct GooglePurchasePayload
    {
        public String json;
        public String signature;
    }

    /// <summary>
    /// The receipt is parsed twice: the outer JSON gives Payload, and Payload parsed again gives
    /// json and signature. If either parse throws, both stay empty and the business event is still
    /// sent, only without receipt data.
    /// </summary>
    public static void PixelCoinsBought(int preis, String receipt, String id, bool validPurchase, int amount)
    {
        string json = string.Empty;
        string sig = string.Empty;
        try
        {
            GooglePurchaseReceipt r = JsonUtility.FromJson<GooglePurchaseReceipt>(receipt);
            GooglePurchasePayload pl = JsonUtility.FromJson<GooglePurchasePayload>(r.Payload);

            json = pl.json;
            sig = pl.signature;
        }
        catch {
            Debug.Log("Could not parse receipt: " + receipt);
            json = string.Empty;
            sig = string.Empty;
}

        // preis is passed as the amount in USD. The purchase is grouped under item type Pixelcoins
        // and cart PixelcoinsShop.
        GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay("USD", preis, "Pixelcoins", id, "PixelcoinsShop", json, sig);

        // The resource gain is recorded only for purchases the caller marks valid, while the
        // business event above is sent either way.
        if (validPurchase) {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Pixelcoins", amount, "IAP", id);
        }

    }

    
    /// <summary>
    /// Same receipt handling as PixelCoinsBought. A valid purchase is recorded as a fixed bundle of
    /// 500 Pixelcoins, 3 ChestKey and 3 Chest, whatever the product id.
    /// </summary>
    public static void RemoveAdsDeal(int preis, String receipt, String id, bool validPurchase)
    {
        string json = string.Empty;
        string sig = string.Empty;
        try
        {
            GooglePurchaseReceipt r = JsonUtility.FromJson<GooglePurchaseReceipt>(receipt);
            GooglePurchasePayload pl = JsonUtility.FromJson<GooglePurchasePayload>(r.Payload);

            json = pl.json;
            sig = pl.signature;
        }
        catch
        {
            Debug.Log("Could not parse receipt: " + receipt);
            json = string.Empty;
            sig = string.Empty;
        }

        GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay("USD", preis, "Deals", id, "Deal", json, sig);

        if (validPurchase)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Pixelcoins", 500, "IAP", "removeadsdeal");
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "ChestKey", 3, "IAP", "removeadsdeal");
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Chest", 3, "IAP", "removeadsdeal");
        }
    }


    /// <summary>
    /// Same receipt handling. A valid purchase adds amount ChestKey, with the product id as the
    /// item id.
    /// </summary>
    public static void KeysBought(int preis, String receipt, String id, bool validPurchase, int amount)
    {
        string json = string.Empty;
        string sig = string.Empty;
        try
        {
            GooglePurchaseReceipt r = JsonUtility.FromJson<GooglePurchaseReceipt>(receipt);
            GooglePurchasePayload pl = JsonUtility.FromJson<GooglePurchasePayload>(r.Payload);

            json = pl.json;
            sig = pl.signature;
        }
        catch
        {
            Debug.Log("Could not parse receipt: " + receipt);
            json = string.Empty;
            sig = string.Empty;
        }

        GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay("USD", preis, "Keys", id, "ChestkeyShop", json, sig);
   
        if(validPurchase)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "ChestKey", amount, "IAP", id);
        }
   
    }

    /// <summary>
    /// Records the Dollars spent on the weapon, then either a refill event or an upgrade event. The
    /// upgrade path appends the level from SaveKeys.getItemLevel, so weapon "Pistol" at level 3
    /// gives "Shops:LoadoutShop:Upgrades:Pistol:3".
    /// </summary>
    public static void ItemUpgradeBoughtCash(int price, Item weapon, bool ammo)
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Dollars", price, "LoadoutShop", weapon.name);
        if (ammo)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:LoadoutShop:Refill:" + weapon.name);
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:LoadoutShop:Upgrades:" + weapon.name + ":" + SaveKeys.getItemLevel(weapon));
        }
    }

    /// <summary>
    /// Same as ItemUpgradeBoughtCash, except that the currency spent is Pixelcoins.
    /// </summary>
    public static void ItemUpgradeBoughtPixelcoins(int price, Item weapon, bool ammo)
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Pixelcoins", price, "LoadoutShop", weapon.name);
        if (ammo)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:LoadoutShop:Refill:" + weapon.name);
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:LoadoutShop:Upgrades:" + weapon.name + ":" + SaveKeys.getItemLevel(weapon));
        }
    }
    
    /// <summary>
    /// Finds the display name by scanning every character item. If several share the ID, the last
    /// one wins. If none matches, the name stays empty, so the item id becomes "_" plus the skill.
    /// </summary>
    public static void CharacterUpgrade(int characterID, string skill, int level, int price)
    {

        String charaName = string.Empty;

        GameObject[] characters = MainUIHandler.instance.itemContainer.filterItemsByCategory(ItemInfo.CATEGORY.CHARACTER); 

        foreach (GameObject char_data in characters)
        {
           UIItemCharacter itemChar= char_data.GetComponent<UIItemCharacter>();

            if (itemChar.characterID == characterID)
            {
                charaName = itemChar.displayName;
            }
        }

        // A character shown as "Hero" buying skill "Speed" at level 2 gives item id "Hero_Speed"
        // and path "Shops:CharacterShop:Hero:Speed:2".
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Pixelcoins", price, "CharacterShop", charaName + "_" + skill);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:CharacterShop:" + charaName + ":" + skill + ":" + level);
    }

    public static void WareHouseUpgrade(string name, int price)
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Pixelcoins", price, "WarehouseShop", name);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:WarehouseShop:Upgrades:" + name);

    }

    /// <summary>
    /// The design event is always sent. The pixelcoins flag decides only which currency is recorded
    /// as spent.
    /// </summary>
    public static void ArenaUpgrade(string name, int price, int level, bool pixelcoins)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shops:ArenaShop:Upgrades:" + name + ":" + level);
        if(pixelcoins)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Pixelcoins", price, "ArenaShop", name);
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Dollars", price, "ArenaShop", name);
        }
        
    }

    public static void CompleteArena(String arenaname, int cash)
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Dollars", cash, "Gameplay", arenaname);
    }

    public static void CompleteWarehouse(int cash, int pixelcoins)
    {
        // Amounts are reported only below fixed limits: cash of 19999 is recorded, while 20000 or
        // more is not, and pixelcoins are recorded only below 300. Each currency is checked on its
        // own, so one may be sent without the other.
        if(cash<20000)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Dollars", cash, "Bonus", "Warehouse");
        }
        if (pixelcoins < 300)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Pixelcoins", pixelcoins, "Bonus", "Warehouse");
        }
    }

    public static void WarehouseChestLooted()
    {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Chest", 1, "Bonus", "Warehouse");
    }

    /// <summary>
    /// Sends three valued design events for the level (sterne, zeitInSekunden and the global
    /// difficulty), the Dollars earned, and a Complete progression event with sterne as its score.
    /// It also sends one Chest when chest is true.
    /// </summary>
    public static void CompleteLevel(int level,int sterne, int zeitInSekunden, int cash, bool chest)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Levels:" + level + ":Complete:Sterne", sterne);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Levels:" + level + ":Complete:Zeit", zeitInSekunden);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Levels:" + level + ":Complete:Schwierigkeitsgrad", PFGameHandler.instance.globalDifficulty);
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Dollars", cash, "Gameplay", "LevelCompletions");
        // Joining with empty strings turns the int level into the progression name, so 7 becomes
        // "7".
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "" + level+"", "LevelProgress", sterne);
        if(chest)
        {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Chest", 1, "Gameplay", "LevelCompletions");
        }
    }

    /// <summary>
    /// StartLevel and FailLevel send the matching design event and progression status under the
    /// same level string as CompleteLevel, so the three line up as one progression.
    /// </summary>
    public static void StartLevel(int level)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Levels:"+level+":Start");
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "" + level+"", "LevelProgress");
    }

    public static void FailLevel(int level)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Levels:" + level + ":Fail");
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "" + level+"", "LevelProgress");
    }

    /// <summary>
    /// Reads the names at call time, so the events reflect whatever loadout and character are
    /// selected at that moment.
    /// </summary>
    public static void Loadout()
    {
        var primaryName = LoadoutInfos.instance.primaryWeapon.name;
        var secondaryName = LoadoutInfos.instance.secondaryWeapon.name;
        var itemName = LoadoutInfos.instance.item.name;
        var perkName = LoadoutInfos.instance.perk.name;
        var charID = SaveKeys.getCurrentCharacterID();

        String charaName = string.Empty;

        GameObject[] characters = MainUIHandler.instance.itemContainer.filterItemsByCategory(ItemInfo.CATEGORY.CHARACTER);

        // Same lookup as in CharacterUpgrade, matched against the current character ID.
        foreach (GameObject char_data in characters)
        {
            UIItemCharacter itemChar = char_data.GetComponent<UIItemCharacter>();

            if (itemChar.characterID == charID)
            {
                charaName = itemChar.displayName;
            }
        }

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Loadout:Primary:" + primaryName);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Loadout:Secondary:" + secondaryName);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Loadout:Item:" + itemName);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Loadout:Perk:" + perkName);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:Loadout:Character:" + charaName);
    }

}
