/*
 * Plays the warehouse bonus round: Round builds a shop with one upgradable item, a crate prefab
 * whose LootBox spills five kinds of loot, the handler, a crate spawner and the player. ShootCrate
 * destroys the first crate and steps a frame so its loot appears. The tests then move the player
 * onto the loot, run the clock past the round's time and check saved cash, pixel coins, chests and
 * item level, the analytics payout and the stored finish time. The fields keep what Round built
 * for the test that called it.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The warehouse bonus round: crates, loot, the timer and the payout.</summary>
public class WarehouseTests : GameTest
{
    PFPlayerController player;
    WarehouseHandler warehouse;
    SpawnBoxPosition spawner;
    ItemDamage upgradeItem;

    // The round: the handler with one crate kind, a spawner, the player and a shop with one
    // upgradable item (group 2, up to level 3, sold for cash).
    void Round(float time)
    {
        Boot();
        // Cleared after Boot so only events from this round are checked.
        GameAnalytics.events.Clear();
        GameObject shop = EngineHost.Prefab("Grenade");
        upgradeItem = shop.AddComponent<ItemDamage>();
        upgradeItem.identifier = "grenade";
        ItemInfo info = shop.AddComponent<ItemInfo>();
        // An item in group 2 below its max level 3 is what the upgrade loot can raise; the second
        // test sets level 3 first to leave no upgrade.
        info.group = 2; info.maxLevel = 3; info.cashPrice = 100;
        GameObject ui = new GameObject("MainUI");
        ui.AddComponent<MainUIHandler>().itemContainer = ui.AddComponent<ItemContainer>();
        ui.GetComponent<ItemContainer>().items = new[] { shop };

        GameObject crate = EngineHost.Prefab("Crate");
        crate.tag = "Crate";
        crate.AddComponent<Rigidbody2D>().mass = 30;
        foreach (Type t in new[] { typeof(BoxCollider2D), typeof(Hitpoints), typeof(Death) }) crate.AddComponent(t);
        // Six pieces in all: two cash, one pixel coin, one time, one chest and one upgrade, which
        // is the count the first test sees after a crate is shot.
        crate.AddComponent<LootBox>().objecstsToSpawn = new[] {
            Spawn<LootItemCashPixelCoin>(2), Spawn<LootItemCashPixelCoin>(1, true), Spawn<LootItemTime>(1),
            Spawn<LootItemChest>(1), Spawn<LootItemRandomUpgrade>(1) };

        warehouse = new GameObject("Warehouse").AddComponent<WarehouseHandler>();
        warehouse.timeLeft = time;
        warehouse.crates = new[] { crate };
        spawner = new GameObject("Spawner").AddComponent<SpawnBoxPosition>();
        // Crates appear at height 4 once per second.
        spawner.transform.position = new Vector3(0, 4, 0);
        spawner.spawnIntervall = 1f;
        spawner.particleSystemToSpawn = EngineHost.Prefab("Dust");
        TestScene.Ground(new Vector2(0, -1), new Vector2(60, 2));
        // The player starts 20 units left so he touches no loot until a test moves him.
        player = TestScene.Player(new Vector2(-20, 0.5f));
    }

    // A loot prefab: a trigger held in place where it spills.
    static LootBox.ObjectSpawn Spawn<T>(int amount, bool pixelCoin = false) where T : LootItem
    {
        GameObject loot = EngineHost.Prefab(typeof(T).Name);
        loot.tag = "Loot";
        // Frozen in place where it spilled; as a trigger it is collected by overlap, not by
        // collision.
        loot.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        loot.AddComponent<BoxCollider2D>().isTrigger = true;
        T item = loot.AddComponent<T>();
        if (item is LootItemCashPixelCoin coin) coin.isPixelCoin = pixelCoin;
        if (item is LootItemRandomUpgrade) loot.AddComponent<LootBoxItemUpgradeCheck>();
        return new LootBox.ObjectSpawn { objectToSpawn = loot, amount = amount };
    }

    // Shoots the first crate; its loot spills where it was.
    Vector3 ShootCrate()
    {
        // Index 0 needs at least one crate in the scene.
        GameObject crate = GameObject.FindGameObjectsWithTag("Crate")[0];
        Vector3 at = crate.transform.position;
        // 100 damage is enough to destroy the crate, which is what makes the loot spill.
        crate.GetComponent<Hitpoints>().ApplyDamage(100, null);
        EngineHost.Step();
        return at;
    }

    [Fact]
    public void Round_CratesSpillLootThatIsPaidOutWhenTheTimeIsUp()
    {
        Round(3f);
        // The extra step lets the spawner place its first crate before ShootCrate looks for one.
        EngineHost.Step();
        Vector3 at = ShootCrate();
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Loot").Length);

        // Waiting 0.4 s passes the pickup delay before the player moves onto the loot; two steps
        // let every piece register the overlap.
        EngineHost.Run(0.4f);
        player.transform.position = at;
        EngineHost.Step();
        EngineHost.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Loot"));
        Assert.Equal(1, SaveKeys.getAmountChests());
        // The time loot raised timeLeft well above the starting 3 s.
        Assert.InRange(warehouse.timeLeft, 7f, 8f);

        // Ticks taken before the round ends bound the saved warehouseTime from below.
        long before = DateTime.Now.Ticks;
        EngineHost.Run(warehouse.timeLeft + 0.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Crate"));
        int cash = SaveKeys.getCash();
        // Loot cash is random, so only a range is checked; the same sum must appear in the payout
        // event.
        Assert.InRange(cash, 20, 62);
        Assert.Equal(1, SaveKeys.getPixelCoins());
        Assert.Equal(2, SaveKeys.getItemLevel(upgradeItem));
        Assert.Contains("resource|Source|Dollars|" + cash + "|Bonus|Warehouse", GameAnalytics.events);
        Assert.InRange(PFSaveData.instance.getValue<long>("warehouseTime"), before, DateTime.Now.Ticks);
    }

    [Fact]
    public void Rules_TimerWaitsForFirstCrate_Loot03s_NoUpgradeLeft_NoLootAfterEnd()
    {
        // A 1 s round with the item already at max level and the spawner off, so only crates the
        // test makes exist.
        Round(1f);
        SaveKeys.setItemLevel(upgradeItem, 3);
        spawner.enabled = false;
        EngineHost.Run(0.5f);
        // The clock has not moved: it waits for startTimer, which the test only sets when it
        // places the first crate.
        Assert.Equal(1f, warehouse.timeLeft);

        // Loot spilled onto the player is not taken before 0.3 s; it is when the player comes back.
        Object.Instantiate(warehouse.getRandomCrate(), player.transform.position, Quaternion.identity);
        warehouse.startTimer = true;
        ShootCrate();
        EngineHost.Run(0.2f);
        // One piece fewer than in a normal round, as no upgrade is left; all five lie on the
        // player yet none is taken within 0.2 s.
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Loot").Length);
        // Moving away and back gives the loot a fresh overlap after the delay.
        player.transform.position = new Vector3(-10, 0.5f, 0);
        EngineHost.Run(0.2f);
        player.transform.position = new Vector3(-20, 0.5f, 0);
        EngineHost.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Loot"));

        EngineHost.Run(warehouse.timeLeft + 0.1f);
        // After the round has ended, a killed crate spills nothing and the item stays at level 3.
        Object.Instantiate(warehouse.getRandomCrate()).GetComponent<Death>().Kill();
        EngineHost.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Loot"));
        Assert.Equal(3, SaveKeys.getItemLevel(upgradeItem));
    }
}
