/*
 * Tests for level flow: objectives completing and being lost, the world map and level panel, hard
 * mode, statistics and unlock rules, and save data surviving a restart. The constructor boots the
 * game and records every completed objective and completed level, which tests reset when they
 * loop. Node builds a LevelInfo after its objectives are added; Play registers the level's scene
 * under its levelName, starts it and steps one frame. Ui and Gun build UI behaviours and weapons
 * with their fields filled in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Objectives, the world map, hard mode, statistics and unlocks, and save data.
/// </summary>
public class LevelFlowTests : GameTest
{
    readonly PFGameHandler game;
    readonly List<Objective> reported = new List<Objective>();
    int levelsCompleted;

    public LevelFlowTests()
    {
        game = Boot();
        // xUnit creates a new instance for each test, so reported and levelsCompleted start empty
        // in every test.
        game.onObjectiveCompleted += o => reported.Add(o);
        game.onLevelCompleted += () => levelsCompleted++;
    }

    // A level node as the map holds it, without the map art: objectives first, LevelInfo takes them on enable.
    static LevelInfo Node(GameObject go, int id, int world = 1)
    {
        LevelInfo info = go.AddComponent<LevelInfo>();
        info.ID = id;
        info.requiredID = -1;
        // "Level" + id is both the scene name Play registers and the prefix of saved keys such as
        // "lvlLevel1_stars".
        info.levelName = "Level" + id;
        info.ingameLevelName = "Level " + id;
        info.worldID = world;
        return info;
    }

    // The level panel's Play on the node; the level's scene is built by build and loads at the next frame.
    void Play(LevelInfo info, Action build)
    {
        EngineHost.RegisterScene(info.levelName, build);
        game.currentLevel = info;
        game.StartCurrentLevel();
        EngineHost.Step();
    }

    static GameObject Tagged(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.AddComponent<Hitpoints>();
        // Hitpoints and Death let tests call Kill, which counts the object by its tag.
        go.AddComponent<Death>();
        return go;
    }

    // A UI behaviour with every Text, Image, Button and GameObject field filled with a new object.
    static T Ui<T>() where T : MonoBehaviour
    {
        T ui = new GameObject(typeof(T).Name).AddComponent<T>();
        // GetFields() returns only public fields. Other field types, such as sprite arrays, stay
        // null and are set by the tests.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.FieldType == typeof(GameObject)) f.SetValue(ui, new GameObject(f.Name));
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image) || f.FieldType == typeof(Button))
                f.SetValue(ui, typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(f.FieldType)
                    .Invoke(new GameObject(f.Name), null));
        return ui;
    }

    static WeaponBullet Gun(string displayName)
    {
        GameObject go = EngineHost.Prefab(displayName);
        go.AddComponent<ItemInfo>().displayName = displayName;
        WeaponBullet gun = go.AddComponent<WeaponBullet>();
        // The identifier is the lower-case display name, for example "gun". The display name
        // appears in the weapon objective's text.
        gun.identifier = displayName.ToLowerInvariant();
        return gun;
    }

    [Fact]
    public void StartedLevelCompletesItsObjectivesByTheirRules()
    {
        GameObject go = new GameObject("Node");
        ObjectiveHostages main = go.AddComponent<ObjectiveHostages>();
        ObjectiveAvoidWater water = go.AddComponent<ObjectiveAvoidWater>();
        ObjectiveTime time = go.AddComponent<ObjectiveTime>();
        time.amountSeconds = 60;
        LevelInfo info = Node(go, 1);
        // A frame passes so the node is enabled and has taken on its objectives before the level
        // starts.
        EngineHost.Step();

        Play(info, () => { Tagged("Hostage"); Tagged("Hostage"); });
        // With two hostages present, avoid-water and the 60 s timer hold from the start, and the
        // main objective waits.
        Assert.True(water.complete && time.complete && !main.complete);

        Statistik stat = game.statistikObject;
        stat.FellInWater = true;
        stat.HostagesFreed++;
        // Falling into water loses avoid-water. One freed hostage of two does not finish the main
        // objective; the second does. Only the main objective is reported, and the level counts as
        // completed once.
        Assert.False(water.complete || main.complete);
        stat.HostagesFreed++;
        Assert.True(main.complete);
        Assert.Equal(new Objective[] { main }, reported);
        Assert.Equal(1, levelsCompleted);

        EngineHost.Run(2f);
        // Two stars come from the main objective and the unbroken timer, since the water objective
        // is lost.
        Assert.Equal(2, info.getStars());
        Assert.InRange(stat.levelTimer, 1.9f, 2.1f);
    }

    [Fact]
    public void CountingObjectives_CompleteWhenTheCountReachesTheLevels()
    {
        GameObject pointer = EngineHost.Prefab("ObjectivePointer");
        pointer.AddComponent<SpriteRenderer>();
        pointer.AddComponent<LastObjectiveIndicator>().sprites = new Sprite[3];
        EngineHost.RegisterResource("ObjectivePointer", pointer);
        // Each entry gives an objective type, a way to make its level need 2, a way to add one to
        // the count, and the expected short name.
        var kinds = new (Func<GameObject, Objective> add, Action<LevelInfo> two, Action<Statistik> count, string shortName)[]
        {
            (g => g.AddComponent<ObjectiveKillAllEnemies>(), l => l.enemies = 2, s => s.EnemiesKilled++, "Enemies 2/2"),
            (g => g.AddComponent<ObjectiveDestroyAllOilBarrels>(), l => l.oilBarrels = 2, s => s.OilBarrelsDestroyed++, "Oilbarrels 2/2"),
            (g => g.AddComponent<ObjectiveDestroyAllCrates>(), l => l.crates = 2, s => s.CratesDestroyed++, "Crates 2/2"),
            (g => g.AddComponent<ObjectiveDestroyAllGenerators>(), l => l.generators = 2, s => s.GeneratorsDestroyed++, "Generators 2/2"),
            (g => g.AddComponent<ObjectiveDestroyPoliceCars>(), l => l.policeCars = 2, s => s.PolicecarsDestroyed++, "Police 2/2"),
            (g => g.AddComponent<ObjectiveDestroyAllCars>(), l => l.vehicles = 2, s => s.VehiclesDestroyed++, "Cars 2/2"),
            (g => g.AddComponent<ObjectiveDestroyTower>(), l => l.towers = 2, s => s.TowersDestroyed++, "Towers: 2/2"),
            (g => g.AddComponent<ObjectiveKillBoss>(), l => l.bosses = 2, s => s.BossesKilled++, "Boss"),
            (g => g.AddComponent<ObjectiveHidden>(), l => l.hidden = 2, s => Tagged("Hidden").GetComponent<Death>().Kill(), "Hidden"),
        };
        game.levelType = PFGameHandler.LEVELTYPE.LEVEL;
        foreach (var kind in kinds)
        {
            GameObject go = new GameObject("Node");
            Objective objective = kind.add(go);
            LevelInfo info = Node(go, 1);
            kind.two(info);
            game.currentLevel = info;
            // Resets the level counters so each kind starts from zero.
            game.statistikObject.OnLevelStart();
            reported.Clear();
            levelsCompleted = 0;

            kind.count(game.statistikObject);
            Assert.False(objective.complete);
            kind.count(game.statistikObject);
            Assert.True(objective.complete, kind.shortName);
            Assert.Same(objective, Assert.Single(reported));
            Assert.Equal(1, levelsCompleted);
            Assert.Equal(kind.shortName, objective.getShortenedName());
            // Unity destroys objects at the end of a frame. The Step lets the old node go before
            // the next kind is built.
            UnityEngine.Object.Destroy(go);
            EngineHost.Step();
        }
        // After the loop, a new level start must zero the vehicle and police counters again.
        game.statistikObject.OnLevelStart();
        Assert.Equal(0, game.statistikObject.VehiclesDestroyed + game.statistikObject.PolicecarsDestroyed);
    }

    [Fact]
    public void SideObjectives_CountAfterTheMainOne_AndWorldSixReportsNone()
    {
        WeaponBullet gun = Gun("Gun");
        PFPlayerController player = TestScene.Player(Vector2.zero);
        player.primarySlot = gun;
        foreach (int world in new[] { 1, 6 })
        {
            GameObject go = new GameObject("Node");
            ObjectiveKillBoss main = go.AddComponent<ObjectiveKillBoss>();
            ObjectiveNoDamage noDamage = go.AddComponent<ObjectiveNoDamage>();
            ObjectiveCompleteWithWeapon withGun = go.AddComponent<ObjectiveCompleteWithWeapon>();
            withGun.weapon = gun;
            LevelInfo info = Node(go, 1, world);
            info.bosses = 1;
            game.currentLevel = info;
            game.levelType = PFGameHandler.LEVELTYPE.LEVEL;
            game.statistikObject.OnLevelStart();
            reported.Clear();

            game.statistikObject.DamageTaken = 0;
            // Before the boss dies, no objective is complete, including no-damage and the weapon
            // objective, even though both conditions hold.
            Assert.False(main.complete || noDamage.complete || withGun.complete);
            game.statistikObject.BossesKilled++;
            Assert.True(main.complete && noDamage.complete && withGun.complete);
            // Killing the boss completes all three. World 1 reports the side objectives after the
            // main one, and world 6 reports only the main one.
            Assert.Equal(world == 6 ? new Objective[] { main } : new Objective[] { main, noDamage, withGun }, reported);
            Assert.Equal("Complete the level with: Gun", withGun.getDisplayName());
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void HeldObjectives_AreLostByAHitAndByRunningOutOfTime()
    {
        GameObject go = new GameObject("Node");
        ObjectiveHidden main = go.AddComponent<ObjectiveHidden>();
        ObjectiveNoDamage noDamage = go.AddComponent<ObjectiveNoDamage>();
        ObjectiveTime time = go.AddComponent<ObjectiveTime>();
        time.amountSeconds = 1;
        LevelInfo info = Node(go, 1);
        EngineHost.Step();
        Play(info, () => { TestScene.Player(Vector2.zero); Tagged("Hidden"); });
        // At the start, no-damage and the 1 s timer hold.
        Assert.True(noDamage.complete && time.complete);
        
        // One hit loses no-damage. After 1.5 s the timer shows 0 and is lost. Finding the hidden
        // object then reports only the main objective, and the lost ones stay lost.
        game.playerHP.ApplyDamage(1, null);
        Assert.False(noDamage.complete);
        EngineHost.Run(1.5f);
        Assert.Equal("Time: 0", time.getShortenedName());
        Assert.False(time.complete);
        game.statistikObject.HiddenFound++;
        Assert.Equal(new Objective[] { main }, reported);
        Assert.False(noDamage.complete || time.complete);

        Assert.Equal("Complete the level within 1 seconds", time.getDisplayName());
        time.amountSeconds = 125;
        // 125 s splits into 2 minutes and 5 seconds, which uses the longer wording.
        Assert.Equal("Finish within 2 Minutes and 5 Seconds", time.getDisplayName());
    }

    // A map node with its art: child 0 the path, child 1 the marker with the star flag; fields are set before it wakes.
    static LevelInfo MapNode(Transform map, int id, int requiredID, bool unlocked = false)
    {
        GameObject go = new GameObject("Level" + id);
        go.transform.SetParent(map);
        go.AddComponent<Button>();
        go.AddComponent<ObjectiveKillAllEnemies>();
        go.AddComponent<ObjectiveNoDamage>();
        GameObject path = new GameObject("Path");
        path.transform.SetParent(go.transform);
        path.AddComponent<PathToLevels>();
        GameObject marker = new GameObject("Marker");
        marker.transform.SetParent(go.transform);
        marker.AddComponent<Image>();
        GameObject flag = new GameObject("Flag");
        flag.transform.SetParent(marker.transform);
        // Three star images go under the flag, one for each star a level can earn.
        for (int i = 0; i < 3; i++) new GameObject("Star").AddComponent<Image>().transform.SetParent(flag.transform);
        flag.AddComponent<FlagStarApply>();
        // The node is inactive while Node and the lines below set ID, requiredID and unlocked. It
        // wakes only at the SetActive(true) call.
        go.SetActive(false);
        LevelInfo info = Node(go, id);
        info.requiredID = requiredID;
        info.unlocked = unlocked;
        go.SetActive(true);
        return info;
    }

    /// <summary>
    /// Child 1 is the marker, whose Image color shows the node's state.
    /// </summary>
    static Color Marker(LevelInfo info) => info.transform.GetChild(1).GetComponent<Image>().color;

    [Fact]
    public void MapShowsProgressAndTheLevelPanel()
    {
        new GameObject("MainUI").AddComponent<MainUIHandler>();
        // Two stars are saved for Level1.
        PFSaveData.instance.saveValue("lvlLevel1_stars", 2);
        LevelHandler map = new GameObject("Map").AddComponent<LevelHandler>();
        LevelInfo first = MapNode(map.transform, 1, -1, true);
        LevelInfo second = MapNode(map.transform, 2, 1);
        LevelInfo third = MapNode(map.transform, 3, 2);
        GameObject stars = new GameObject("Stars");
        stars.AddComponent<Text>();
        stars.AddComponent<StarAmount>().lvlhandler = map;
        EngineHost.Step();

        // 2 earned of 9 possible, which is three nodes times three stars.
        Assert.Equal("2/9", stars.GetComponent<Text>().text);
        Assert.Equal(2, game.currentStars);
        // Level 1 is unlocked and shows green. Level 2 requires level 1 and shows yellow. Level 3
        // requires level 2 and shows red, with its star flag hidden.
        Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, new[] { Marker(first), Marker(second), Marker(third) });
        Assert.False(third.transform.GetChild(1).GetChild(0).gameObject.activeSelf);

        LevelInfoHandler panel = Ui<LevelInfoHandler>();
        panel.updateLevelInfos(second);
        Assert.Same(second, game.currentLevel);
        Assert.Equal("Level 2", panel.levelName.text);
        Assert.Equal("Kill all enemies.", panel.mainObjective.text);
        // The main objective's reward is shown as 100$.
        Assert.Equal("100$", panel.cashMainObjective.text);
        Assert.True(panel.buttonPlay.gameObject.activeSelf);
        panel.updateLevelInfos(third);
        // Level 3 is still locked, so Play is hidden and the locked message is shown.
        Assert.False(panel.buttonPlay.gameObject.activeSelf);
        Assert.True(panel.lockedMessage.activeSelf);
    }

    [Fact]
    public void LevelPanel_GatesByStarsAndShowsLegacyLevels()
    {
        new GameObject("MainUI").AddComponent<MainUIHandler>();
        LevelInfoHandler panel = Ui<LevelInfoHandler>();
        GameObject go = new GameObject("Gated");
        go.AddComponent<ObjectiveKillBoss>();
        LevelInfo gated = Node(go, 7);
        gated.unlocked = true;
        gated.starsNeeded = 5;
        // Four stars are one short of the 5 needed. Play stays hidden until the count reaches
        // exactly 5.
        game.currentStars = 4;
        panel.updateLevelInfos(gated);
        Assert.False(panel.buttonPlay.gameObject.activeSelf);
        Assert.True(panel.starsNeededWindow.activeSelf && panel.infoStarsNeeded.activeSelf);
        Assert.Equal("To unlock this level you need to have at least 5 stars!", panel.textStarsNeeded.text);
        game.currentStars = 5;
        panel.updateLevelInfos(gated);
        Assert.True(panel.buttonPlay.gameObject.activeSelf);
        Assert.False(panel.starsNeededWindow.activeSelf);

        go = new GameObject("Legacy");
        go.AddComponent<ObjectiveKillBoss>();
        go.AddComponent<ObjectiveNoDamage>();
        go.AddComponent<ObjectiveTime>();
        // World 6 counts as a legacy level. Its side objective texts are replaced, and its cash
        // and star items are hidden.
        LevelInfo legacy = Node(go, 8, 6);
        // A level with an unlock string shows the "this level unlocks" window.
        legacy.saveStringUnlock = "skinUnlocked";
        panel.updateLevelInfos(legacy);
        Assert.Equal("Legacy levels do not have", panel.sideObjective1.text);
        Assert.Equal("side objectives!", panel.sideObjective2.text);
        Assert.False(panel.cashSideObjective1.gameObject.activeSelf || panel.star2.gameObject.activeSelf);
        Assert.True(panel.thisLevelUnlocksWindow.activeSelf);
    }

    [Fact]
    public void MapScroll_IsRemembered_AndLockedInTheTutorial()
    {
        EngineHost.RegisterScene("Menu", () =>
        {
            GameObject content = new GameObject("Content");
            content.AddComponent<WorldmapScrollData>().xPosAtFirstTimeStartup = -100f;
            content.AddComponent<DisableScrollRectWhenInTut>().scrollRect = content.AddComponent<ScrollRect>();
        });
        SceneManager.LoadScene("Menu");
        EngineHost.Step();
        GameObject map = GameObject.Find("Content");
        // First load: with no firstTimeOpen saved, the map starts at the first-time position -100
        // with horizontal scrolling off.
        Assert.Equal(-100f, map.transform.localPosition.x);
        Assert.False(map.GetComponent<ScrollRect>().horizontal);

        map.transform.localPosition = new Vector3(-300f, 0, 0);
        // Once firstTimeOpen is saved, the reload keeps the last scroll position of -300 and
        // scrolling is on.
        PFSaveData.instance.saveValue("firstTimeOpen", true);
        SceneManager.LoadScene("Menu");
        EngineHost.Step();
        map = GameObject.Find("Content");
        Assert.Equal(-300f, map.transform.localPosition.x);
        Assert.True(map.GetComponent<ScrollRect>().horizontal);
    }

    [Fact]
    public void HardModeStepsSavesAndToughensTheLevel()
    {
        HardmoreUI ui = Ui<HardmoreUI>();
        ui.spritesDifficulty = new Sprite[3];
        EngineHost.Step();
        // At standard difficulty, the decrease button is disabled.
        Assert.False(ui.btnDecreaseDifficulty.interactable);
        Assert.Equal("Standard Difficulty", ui.txtDifficulty.text);
        // Two increases reach 3, the top. Increase is disabled there, the cash label reads 170%,
        // and the value is saved.
        ui.increaseDifficulty();
        ui.increaseDifficulty();
        Assert.Equal(3f, game.globalDifficulty);
        Assert.True(!ui.btnIncreaseDifficulty.interactable && ui.btnDecreaseDifficulty.interactable);
        Assert.Equal("Cash: 170%", ui.txtCashPercent.text);
        Assert.Equal(3f, PFSaveData.instance.getValue<float>("globalDifficulty"));

        GameObject go = new GameObject("Node");
        Objective main = go.AddComponent<ObjectiveKillAllEnemies>();
        LevelInfo info = Node(go, 1);
        Play(info, () => TestScene.Enemy(Vector2.zero));
        Hitpoints hp = GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<Hitpoints>();
        // At difficulty 3, the enemy must start with 15 hitpoints, both max and current.
        Assert.Equal(new[] { 15f, 15f }, new[] { hp.maxHitpoints, hp.hitpoints });
        // The base reward of 100 (shown as 100$ on the map) times 170% gives 170.
        Assert.Equal(170, main.Reward);

        GameObject npc = EngineHost.Prefab("Npc");
        npc.tag = "Enemy";
        WeaponBullet gun = Gun("Rifle");
        gun.holder = npc.AddComponent<PFNpcController>();
        gun.npcDamage = 4f;
        // At difficulty 3, an NPC gun's damage of 4 must come out as 8.
        Assert.Equal(8f, gun.GetDamage());
    }

    [Fact]
    public void LevelCountersByTagAddUpToTotalsThatUnlock()
    {
        GameObject go = new GameObject("Node");
        go.AddComponent<ObjectiveKillBoss>();
        LevelInfo info = Node(go, 1);
        string[] tags = { "Enemy", "Enemy", "OilBarrel", "Generator", "Hostage", "Crate", "Tower", "Boss" };
        Play(info, () => { foreach (string tag in tags) Tagged(tag); });
        // Kills every tagged target. Both "Enemy" objects come in one search, which gives the
        // count of 2.
        foreach (string tag in new[] { "Enemy", "OilBarrel", "Generator", "Hostage", "Crate", "Tower", "Boss" })
            foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag)) target.GetComponent<Death>().Kill();
        EngineHost.Step();

        Statistik stat = game.statistikObject;
        Assert.Equal(new[] { 2, 1, 1, 1, 1, 1, 1 }, new[] { stat.EnemiesKilled, stat.OilBarrelsDestroyed,
            stat.GeneratorsDestroyed, stat.HostagesFreed, stat.CratesDestroyed, stat.TowersDestroyed, stat.BossesKilled });
        // AddLevelValues adds the level's counts to the lifetime totals. The level counts as
        // completed because its only objective, kill the boss, is done.
        stat.AddLevelValues();
        Assert.Equal(new[] { 2, 1, 1 }, new[] { stat.totalEnemiesKilled, stat.totalLevelsCompleted, stat.totalBossesKilled });
        game.levelType = PFGameHandler.LEVELTYPE.MENU;
        EngineHost.RegisterScene("Menu", () => { });
        SceneManager.LoadScene("Menu");
        EngineHost.Step();
        // Unity's bool conversion is false for a destroyed object. Loading Menu must have removed
        // the level node.
        Assert.False(info);

        UnlockRequirement req = new GameObject("Shotgun").AddComponent<UnlockRequirement>();
        new GameObject("MainUI").AddComponent<MainUIHandler>();
        req.totalEnemiesKilled = 3;
        req.totalLevelsCompleted = 1;
        // Only 2 enemies have been killed against the 3 required, so the item stays locked until
        // the requirement is lowered to 2.
        Assert.False(req.isUnlocked());
        Assert.Equal("Complete at least 1 levels!", req.getUnlockMessage());
        req.totalEnemiesKilled = 2;
        Assert.True(req.isUnlocked());
    }

    [Fact]
    public void UnlockRequirement_SaveDataKindAndFirstTimeFlag()
    {
        new GameObject("MainUI").AddComponent<MainUIHandler>();
        UnlockRequirement req = new GameObject("Skin").AddComponent<UnlockRequirement>();
        req.totalBossesKilled = 1;
        req.isSaveDataString = true;
        req.saveDataString = "hardmodeUnlocked";
        req.customUnlockMessage = "Finish world 1";
        req.showAfterUnlocked = true;
        game.statistikObject.totalBossesKilled = 1;
        req.initializeUnlockReqs();
        // The boss count is met, but the requirement also needs the save flag "hardmodeUnlocked",
        // which is not set yet. The custom message is shown.
        Assert.False(req.isUnlocked());
        Assert.False(req.isFirstTimeUnlocked());
        Assert.Equal("Finish world 1", req.getUnlockMessage());

        PFSaveData.instance.saveValue("hardmodeUnlocked", true);
        // After the flag is saved, the first check reports a first unlock once, and the next check
        // does not. With showAfterUnlocked off, it never reports.
        Assert.True(req.isFirstTimeUnlocked());
        Assert.False(req.isFirstTimeUnlocked());
        req.showAfterUnlocked = false;
        Assert.False(req.isFirstTimeUnlocked());
    }

    [Fact]
    public void SaveDataAndKeysSurviveARestart()
    {
        WeaponBullet gun = Gun("Gun");
        SaveKeys.addCash(50);
        // 50 - 20 leaves 30 cash. The item level starts at 1 and is then set to 3.
        SaveKeys.addCash(-20);
        SaveKeys.addPixelCoins(7);
        SaveKeys.addChest(1);
        Assert.Equal(1, SaveKeys.getItemLevel(gun));
        SaveKeys.setItemLevel(gun, 3);
        SaveKeys.saveItemAmmo(gun, 12);
        PFSaveData.instance.saveValue("warehouseTime", 637000000000000001L);
        PFSaveData.instance.saveValue("globalDifficulty", 2f);
        PFSaveData.instance.writeDataToDisk();
        // This 1000 is added after the disk write, so the reset loses it and cash reads 30.
        SaveKeys.addCash(1000);

        // After the reset and a new Boot, the values must load from disk: the long value exactly,
        // and the difficulty into the new game handler.
        EngineHost.Reset();
        PFGameHandler again = Boot();
        Assert.Equal(new[] { 30, 7, 1, 3, 12 }, new[] { SaveKeys.getCash(), SaveKeys.getPixelCoins(),
            SaveKeys.getAmountChests(), SaveKeys.getItemLevel(gun), SaveKeys.getItemAmmo(gun) });
        Assert.Equal(637000000000000001L, PFSaveData.instance.getValue<long>("warehouseTime"));
        Assert.Equal(2f, again.globalDifficulty);
    }
}
