/*
 * Tests for the in-game HUD (hearts, objective texts and stars, the objective pointer, pickup
 * title, pause button, breath bar, death triggers, ammo labels and GUI scale) and for the menu's
 * indicators, back key and raycaster switching. Make builds each UI behaviour as a loaded scene
 * would: the object is inactive while its empty serialized references get fresh objects and the
 * test adds its wiring, then it is turned on. Game boots, adds level 7 with three objectives and
 * registers the ObjectivePointer resource. Scene, run after Game or as a registered scene, builds
 * the HUD and player and stores them in the fields the tests read.
 */
using System;
using System.Reflection;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

#pragma warning disable 612, 618 // LoadoutHandler is marked obsolete

/// <summary>
/// The in-game HUD, and the menu's indicators and windows.
/// </summary>
public class HudTests : GameTest
{
    /// <summary>
    /// Five separate 1×1 sprites. Heart and star images are compared to these by reference, so each
    /// must be its own object.
    /// </summary>
    static readonly Sprite empty = S(), half = S(), full = S(), on = S(), off = S();
    PFGameHandler game;
    LevelInfo level;
    PFPlayerController player;
    IngameUIHandler ui;
    HealthBarHandler hearts;
    UIAmmoHandler ammo;
    SmallObjectiveInfos small;
    PauseMenuObjectives pause;
    int pauseClicks;

    static Sprite S() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

    // Adds a component to an inactive object, gives its empty serialized object fields new objects,
    // wires the rest, then activates it (as a scene loads).
    static C Make<C>(Action<C> wire = null, Transform parent = null) where C : Component
    {
        GameObject go = new GameObject(typeof(C).Name, typeof(RectTransform));
        // Deactivated before AddComponent, so the component does not wake or enable until its
        // fields are filled at the end.
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        C c = go.AddComponent<C>();
        foreach (FieldInfo f in typeof(C).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Skips fields that already have a value and fields Unity would not serialize, meaning
            // fields neither public nor marked SerializeField.
            if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
            Type t = f.FieldType;
            // A GameObject field gets a new object named after the field. A Transform-typed field
            // gets an object created with that transform type. Any other Component field gets that
            // component on a new object. All other field types are left alone.
            if (t == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (typeof(Transform).IsAssignableFrom(t)) f.SetValue(c, new GameObject(f.Name, t).transform);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
        }
        wire?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    // The game, the "ObjectivePointer" prefab and a level: kill all, no damage, find hidden (none).
    void Game(PFGameHandler.LEVELTYPE type = PFGameHandler.LEVELTYPE.MENU)
    {
        game = Boot();
        game.levelType = type;
        GameObject node = new GameObject("Level1");
        node.AddComponent<ObjectiveKillAllEnemies>();
        node.AddComponent<ObjectiveNoDamage>();
        node.AddComponent<ObjectiveHidden>();
        level = node.AddComponent<LevelInfo>();
        level.levelName = "L1";
        // ID 7 is the level number in the analytics event checked by the death test. "L1" is the
        // scene name the first test registers.
        level.ID = 7;
        game.currentLevel = level;
        GameObject pointer = EngineHost.Prefab("ObjectivePointer");
        pointer.AddComponent<SpriteRenderer>();
        pointer.AddComponent<LastObjectiveIndicator>().sprites = new[] { S(), S(), S() };
        EngineHost.RegisterResource("ObjectivePointer", pointer);
    }

    // The level scene: ground, the in-game HUD, then the player and enemies at the given x.
    void Scene(params float[] enemies)
    {
        TestScene.Ground(new Vector2(0, -1), new Vector2(80, 2));
        GameObject heart = EngineHost.Prefab("Heart");
        heart.AddComponent<Image>();
        HealthBarHeart h = heart.AddComponent<HealthBarHeart>();
        h.spriteEmpty = empty; h.spriteHalf = half; h.spriteFull = full;
        // Each heart is a clone of this prefab, with its empty, half and full sprites.
        hearts = Make<HealthBarHandler>(b => b.heartPrefab = heart);
        Transform holder = new GameObject("Holder").transform;
        holder.SetParent(new GameObject("BreathFrame").transform, false);
        Make<BreathBar>(null, holder);
        // Every click of the pause button adds to pauseClicks, which the tests use to count pause
        // presses.
        ammo = Make<UIAmmoHandler>(a => a.pauseButton.onClick.AddListener(() => pauseClicks++));
        small = Make<SmallObjectiveInfos>(s => { s.starOn = on; s.starOff = off; });
        pause = Make<PauseMenuObjectives>(null, new GameObject("PauseMenu", typeof(RectTransform)).transform);
        // The objectives panel sits under PauseMenu and is turned off afterward, because it
        // belongs to the closed pause menu.
        pause.gameObject.SetActive(false);
        ui = Make<IngameUIHandler>(u => u.pauseGUIObjectives = pause.gameObject);
        game.tmpGuiIngameObject = new GameObject("Controls");
        player = TestScene.Player(new Vector2(0, 0.5f));
        foreach (float x in enemies) TestScene.Enemy(new Vector2(x, 0.5f));
    }

    /// <summary>
    /// The sprites of all Images under the heart handler, in hierarchy order, one per heart.
    /// </summary>
    Sprite[] Hearts() => Array.ConvertAll(hearts.GetComponentsInChildren<Image>(), i => i.sprite);
    /// <summary>
    /// 100 damage is more than any hitpoints in these tests.
    /// </summary>
    static void Kill(GameObject go) => go.GetComponent<Hitpoints>().ApplyDamage(100, null);
    bool Triggered(string name) => ui.ingameAnimator.GetBool(name);

    [Fact]
    public void IngameHud_FollowsPlayerAndLevel_ThenClosesToTheMenu()
    {
        Game();
        // The scene puts three enemies right of the player, at x 3, 6 and 9, and one at x -12.
        EngineHost.RegisterScene("L1", () => Scene(3, 6, 9, -12));
        EngineHost.RegisterScene("Menu", () => new GameObject("Map"));
        EngineHost.Step();
        game.StartCurrentLevel();
        EngineHost.Run(0.1f);
        // The player's 3 hitpoints show as three full hearts.
        Assert.Equal(new[] { full, full, full }, Hearts());
        Assert.Equal(new[] { "Kill all enemies.", "Don't take damage.", "Find the hidden Suitcase." },
            new[] { pause.textMainObjective.text, pause.textSideObjective1.text, pause.textSideObjective2.text });

        // 1.5 damage leaves 1.5 hitpoints, shown as full, half, empty. Raising the maximum to 4.5
        // and refreshing adds a fourth heart, which is empty.
        player.GetComponent<Hitpoints>().ApplyDamage(1.5f, null);
        EngineHost.Step();
        Assert.Equal(new[] { full, half, empty }, Hearts());
        player.GetComponent<Hitpoints>().maxHitpoints = 4.5f;
        hearts.UpdateHp();
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { full, half, empty, empty }, Hearts());

        // Three enemies left: the pointer points from the player to the nearest.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Kill(enemies[0]);
        EngineHost.Step();
        // Once the first enemy dies, the HUD's side-objective line must show the hidden-object
        // objective.
        Assert.Equal("Find the hidden Suitcase.", ui.textSideObjective.text);
        LastObjectiveIndicator pointer = level.mainObjective.lastObjectiveIndicator;
        Assert.True(Vector3.Distance(new Vector3(1.5f, 0.5f, 0), pointer.transform.position) < 0.01f);
        Assert.True(Vector3.Distance(Vector3.right, pointer.transform.right) < 0.01f);
        Assert.True(pointer.GetComponent<SpriteRenderer>().enabled);

        GameObject rage = new GameObject("Rage");
        rage.AddComponent<BoxCollider2D>().isTrigger = true;
        rage.AddComponent<PickupRage>().displayName = "Rage";
        // Pause is held for a whole second, yet the button must register only one click.
        EngineHost.SetButton("Pause", true);
        EngineHost.Run(1f);
        Assert.Equal("Rage", ui.textPickupTitle.text);
        Assert.Equal(1, pauseClicks);
        Assert.Equal("Enemies 1/4", small.textMainObjective.text);
        Assert.Equal(new[] { off, off, on }, new[] { small.starMain.sprite, small.starSide1.sprite, small.starSide2.sprite });

        // The water trigger at the origin covers the player. After 4 s the breath bar must be
        // about 60 wide, and 4.5 s after the water is gone it must be hidden.
        GameObject water = new GameObject("Water") { tag = "Water" };
        water.AddComponent<BoxCollider2D>().isTrigger = true;
        EngineHost.Run(4f);
        Assert.InRange(((RectTransform)game.playerBreathBar.transform).sizeDelta.x, 59f, 61f);
        Object.Destroy(water);
        EngineHost.Run(4.5f);
        Assert.False(game.playerBreathBar.gameObject.activeInHierarchy);

        // Killing the three remaining enemies completes the level. This triggers TriggerComplete
        // and hides the pointer.
        for (int i = 1; i < enemies.Length; i++) Kill(enemies[i]);
        EngineHost.Run(0.1f);
        Assert.True(Triggered("TriggerComplete"));
        Assert.False(pointer.GetComponent<SpriteRenderer>().enabled);
        // closeLevel must load the Menu scene and add the four kills to the lifetime total.
        ui.SendMessage("closeLevel");
        EngineHost.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(4, game.statistikObject.totalEnemiesKilled);
    }

    [Theory]
    [InlineData(PFGameHandler.LEVELTYPE.LEVEL, "TriggerDeath")]
    [InlineData(PFGameHandler.LEVELTYPE.ARENA, "TriggerDeathArena")]
    public void PlayerDeath_TurnsInputOffAndClosesTheControls(PFGameHandler.LEVELTYPE type, string trigger)
    {
        Game(type);
        Scene();
        // Cleared so that only events from this death are checked.
        GameAnalytics.events.Clear();
        PFInput.enabled = true;
        player.GetComponent<Death>().Kill();
        Assert.True(Triggered(trigger));
        Assert.False(PFInput.enabled);
        Assert.Equal(type == PFGameHandler.LEVELTYPE.ARENA, ui.arenaCanvas.activeSelf);
        // The Fail event for level 7 is expected only in LEVEL mode, and the arena canvas only in
        // ARENA mode.
        Assert.Equal(type == PFGameHandler.LEVELTYPE.LEVEL, GameAnalytics.events.Contains("design|Gameplay:Levels:7:Fail"));
        // Resets static flags that outlive the test: PFInput.enabled and
        // SpawnParticleOnDestroy.shouldSpawnParticlesOnDeath.
        PFInput.enabled = SpawnParticleOnDestroy.shouldSpawnParticlesOnDeath = true;
    }

    [Fact]
    public void AmmoDisplay_ShowsTheLoadout_TheSwitchingLabelFades_PauseKeyNotInTheMenu()
    {
        Game(PFGameHandler.LEVELTYPE.LEVEL);
        Scene();
        WeaponBullet gun = Prefab<WeaponBullet>();
        gun.maxAmmo = 30; gun.Ammo = 12;
        player.primarySlot = gun;
        player.secondarySlot = Prefab<WeaponInfiniteAmmo>();
        player.itemSlot = Prefab<ItemDamage>();
        ((ItemDamage)player.itemSlot).amount = 2;
        EngineHost.Run(0.5f);
        // The primary shows its current ammo of 12, the infinite weapon shows "inf", and the item
        // shows its amount.
        Assert.Equal(new[] { "12", "inf", "2" }, new[] { ammo.ammoPrimary.text, ammo.ammoSecondary.text, ammo.amountItem.text });

        // The switching label is fully opaque 0.5 s after the switch and disabled 1 s later.
        ammo.switchWeapons();
        EngineHost.Run(0.5f);
        Assert.True(ammo.switchingWeaponText.enabled);
        Assert.Equal(1f, ammo.switchingWeaponText.color.a);
        EngineHost.Run(1f);
        Assert.False(ammo.switchingWeaponText.enabled);

        // With the level type set to MENU, holding Pause must not press the pause button.
        game.levelType = PFGameHandler.LEVELTYPE.MENU;
        EngineHost.SetButton("Pause", true);
        EngineHost.Step();
        Assert.Equal(0, pauseClicks);
    }

    static W Prefab<W>() where W : Item
    {
        GameObject go = EngineHost.Prefab(typeof(W).Name);
        go.AddComponent<SpriteRenderer>().sprite = S();
        go.AddComponent<AudioSource>();
        return go.AddComponent<W>();
    }

    [Fact]
    public void GuiScale_IsSavedWithin05To2()
    {
        Boot();
        // Saved before Make so the scaler finds 1.5 when it enables. Make names each panel after
        // its field, which is how Find locates them.
        PFSaveData.instance.saveValue("GUIScale", 1.5f);
        GUIIngameScaleChanger scaler = Make<GUIIngameScaleChanger>();
        Transform left = GameObject.Find("LeftPanel").transform;
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), GameObject.Find("RightPanel").transform.localScale);
        // Both 2.5 and 0.4 fall outside 0.5..2 and must not change the saved 1.5. Exactly 0.5 is
        // accepted and applied.
        scaler.OnScaleChange(2.5f);
        scaler.OnScaleChange(0.4f);
        Assert.Equal(1.5f, PFSaveData.instance.getValue<float>("GUIScale"));
        scaler.OnScaleChange(0.5f);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), left.localScale);
    }

    ChestIndicator chest;
    DealIndicator deal;
    WarehouseCheckWobble wobble;

    // The map's chest, deal and warehouse buttons.
    void Menu()
    {
        chest = Make<ChestIndicator>();
        deal = Make<DealIndicator>();
        wobble = Make<WarehouseCheckWobble>(w => w.gameObject.AddComponent<Animator>());
    }

    // Chest button, its "new" badge, deal button, warehouse wobble and alarm.
    bool[] Shown() => new[] { chest.gameObject.activeSelf, chest.neverClickedObj.activeSelf, deal.dealIndicator.activeSelf,
        wobble.GetComponent<Animator>().enabled, wobble.warehouseAlarmIndicator.activeSelf };

    [Fact]
    public void Menu_ShowsItsIndicators_BackKeyAndWindowInputFollowTheOpenWindow()
    {
        game = Boot();
        // Each setting is meant to light one indicator: a chest in stock, 40 kills, a warehouse
        // time 13 hours back, and difficulty 3.
        SaveKeys.addChest(2);
        game.statistikObject.totalEnemiesKilled = 40;
        PFSaveData.instance.saveValue("warehouseTime", DateTime.Now.AddHours(-13).Ticks);
        game.globalDifficulty = 3;
        int backs = 0;
        Menu();
        LoadoutHandler loadout = Make<LoadoutHandler>(l => l.gameObject.AddComponent<ButtonBack>().button = new GameObject("Back").AddComponent<Button>());
        loadout.GetComponent<ButtonBack>().button.onClick.AddListener(() => backs++);
        GraphicsRaycastActivator windows = Make<GraphicsRaycastActivator>();
        Text difficulty = Make<HardmodeButtonDifficultyUpdater>().textDiff;
        EngineHost.Step();
        Assert.Equal(new[] { true, true, true, true, true }, Shown());
        Assert.Equal("3", difficulty.text);
        // The second Menu() builds new indicators. The new badge and the deal must stay hidden, so
        // the choice is kept past the objects that made it.
        chest.setHasClicked();
        deal.DontShowAgain();
        Menu();
        EngineHost.Step();
        Assert.Equal(new[] { true, false, false, true, true }, Shown());

        // The first Escape comes while no overlay is open. After both overlays are opened, the
        // second Escape comes. Together they must yield exactly one back click, and both overlays
        // must still be open.
        Escape();
        loadout.openLoadoutOverlay(null);
        loadout.openCharacterOverlay();
        Escape();
        Assert.Equal(1, backs);
        Assert.True(loadout.infoOverlay.activeSelf && loadout.charOverlay.activeSelf);

        windows.enableGraphicsRaycaster(GraphicsRaycastActivator.GRAPHICSCASTERS.LEVELINFOWINDOW);
        // Only the level-info window's raycaster may be enabled. The world map setting enables the
        // map's and bottom tiles' raycasters instead.
        Assert.Equal(new[] { windows.levelinfowindow }, Array.FindAll(Object.FindObjectsOfType<GraphicRaycaster>(), r => r.enabled));
        windows.enableGraphicsRaycaster(GraphicsRaycastActivator.GRAPHICSCASTERS.WORLDMAP);
        Assert.Equal(new[] { windows.worldmap, windows.bottomtiles }, Array.FindAll(Object.FindObjectsOfType<GraphicRaycaster>(), r => r.enabled));
    }

    static void Escape()
    {
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        // The key is released after one frame, so later Steps do not see it held.
        EngineHost.SetKey(KeyCode.Escape, false);
    }
}
