/*
 * Builds in code every object the example plays with. Boot makes the objects that are kept, among
 * them a loadout of prefab guns and grenades. It also registers Menu and Level as builders that
 * EngineHost runs whenever that scene loads. Each builder stores the screens it makes in the
 * static fields that Program reads, so those fields refer to the latest build of their scene. Most
 * screens are filled in while inactive and switched on afterwards; the complete panel stays off
 * until Step, after a frame, sees the flag that the HUD animator's TriggerComplete callback set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: the persistent objects and the two scenes, built in code as the
/// editor would have saved them. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One name serves three uses: the registered Level builder, node 1's levelName, and the part
    /// of the save key that Program builds.
    /// </summary>
    public const string LevelScene = "Level1";

    // What the screens of the current scene show, for the start to print.
    public static LevelInfoHandler levelPanel;
    public static Text starCount;
    public static LevelInfo[] nodes;
    public static SmallObjectiveInfos smallObjectives;
    public static IngameUIHandler ingameUI;
    public static GameObject completePanel;
    public static LevelCompleteHandler completeScreen;
    /// <summary>
    /// Set by the TriggerComplete callback during a frame and cleared by Step, which shows
    /// completePanel once that frame is over.
    /// </summary>
    public static bool completeRequested;

    /// <summary>
    /// Every call makes a new 4×4 sprite, so two calls give two different objects. A screen that
    /// compares a star's sprite with starOn can tell lit from dark only when starOn and starOff
    /// come from separate calls.
    /// </summary>
    static Sprite Blank()
    {
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, the child keeps its local transform as created instead of
        // being adjusted to hold its world position.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The objects the game keeps from scene to scene: save data and game handler, the loadout
    /// and analytics. Registers the scenes and the objective pointer.
    /// </summary>
    public static void Boot()
    {
        // LoadPendingScene destroys every root scene object that is not marked DontDestroyOnLoad,
        // and only Analytics is marked here. GameHandler and Loadout therefore outlive a scene
        // change only if their own components mark them.
        GameObject game = new GameObject("GameHandler");
        game.AddComponent<PFSaveData>();
        game.AddComponent<PFGameHandler>();

        GameObject analytics = new GameObject("Analytics");
        analytics.AddComponent<PluginAnalytics>();
        UnityEngine.Object.DontDestroyOnLoad(analytics);

        // The guns and the grenade are prefab assets, not scene objects: the host sends them no
        // Awake, Start or Update, so they act only through copies made from them.
        LoadoutInfos loadout = new GameObject("Loadout").AddComponent<LoadoutInfos>();
        loadout.primaryWeapon = Gun("Pistol", 30);
        loadout.secondaryWeapon = Gun("Uzi", 60);
        loadout.item = Grenade();

        GameObject pointer = EngineHost.Prefab("ObjectivePointer");
        pointer.AddComponent<SpriteRenderer>();
        // The pointer gets three placeholder sprites and is registered under the resource path
        // ObjectivePointer, so it can be loaded by that name.
        pointer.AddComponent<LastObjectiveIndicator>().sprites = new[] { Blank(), Blank(), Blank() };
        EngineHost.RegisterResource("ObjectivePointer", pointer);

        // Each load of a name runs its builder afresh, which rebuilds the scene and overwrites the
        // static fields above.
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene(LevelScene, Level);
    }

    static WeaponBullet Gun(string name, int ammo)
    {
        GameObject bullet = EngineHost.Prefab(name + "Bullet");
        bullet.AddComponent<SpriteRenderer>();
        // Zero gravity keeps a bullet on the line it is fired along; its collider is a 0.2 by 0.2
        // box.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(.2f, .2f);
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<BulletEffectHandler>();

        GameObject go = EngineHost.Prefab(name);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        go.AddComponent<AudioSource>();
        WeaponBullet gun = go.AddComponent<WeaponBullet>();
        // Identifiers come out in lower case: Pistol gives "pistol" and Uzi gives "uzi".
        gun.identifier = name.ToLowerInvariant();
        gun.baseDamage = 5;
        gun.cooldown = .25f;
        gun.fullAuto = true;
        gun.bulletSpeed = 20;
        gun.maxDistance = 30;
        // Both the capacity and the current count start at the ammo argument: 30 for the pistol,
        // 60 for the Uzi.
        gun.maxAmmo = ammo;
        gun.Ammo = ammo;
        gun.bulletToShoot = bullet;
        // Given a parent, Prefab does not set the asset flag on the muzzle itself. The muzzle sits
        // 0.6 units along the gun's local x axis.
        gun.muzzle = EngineHost.Prefab("Muzzle", go.transform).transform;
        gun.muzzle.localPosition = new Vector3(.6f, 0, 0);
        return gun;
    }

    static ItemDamage Grenade()
    {
        GameObject go = EngineHost.Prefab("Grenade");
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        ItemDamage grenade = go.AddComponent<ItemDamage>();
        grenade.identifier = "grenade";
        grenade.amount = 3;
        return grenade;
    }

    /// <summary>
    /// The world map with two level nodes, the level panel and the star count.
    /// </summary>
    public static void Menu()
    {
        new GameObject("MainUI").AddComponent<MainUIHandler>();

        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        GameObject map = Child("Map", canvas);
        // Node buttons reach the panel through LevelHandler.instance rather than this local, so
        // they depend on that static pointing at this handler.
        LevelHandler levels = map.AddComponent<LevelHandler>();
        levels.levelInfoHandler = Panel(canvas);

        // Level 1 has requiredID -1 and so starts unlocked; level 2 requires ID 1 and starts
        // locked.
        nodes = new[]
        {
            Node(map.transform, 1, -1, LevelScene, "Training Camp"),
            Node(map.transform, 2, 1, "Level2", "Desert Road"),
        };

        starCount = Ui<Text>("StarCount", canvas);
        starCount.gameObject.AddComponent<StarAmount>().lvlhandler = levels;
    }

    /// <summary>
    /// A map node: child 0 the path to it, child 1 the marker with the star flag. Level 1 holds the
    /// objectives: kill all enemies, finish within a minute, take no damage.
    /// </summary>
    static LevelInfo Node(Transform map, int id, int requiredID, string levelName, string displayName)
    {
        GameObject node = Child("Level " + id, map);
        // The node is built inactive and activated only at the end, so its components' Awake and
        // OnEnable run with every field already set. AddComponent on an active object would wake
        // each component as soon as it is added.
        node.SetActive(false);

        PathToLevels path = Child("Path", node.transform).AddComponent<PathToLevels>();
        Ui<Image>("Segment", path.transform);
        Image marker = Ui<Image>("Marker", node.transform);
        FlagStarApply flag = Ui<FlagStarApply>("Flag", marker.transform);
        flag.starOn = Blank();
        flag.starOff = Blank();
        flag.star1 = Ui<Image>("Star1", flag.transform);
        flag.star2 = Ui<Image>("Star2", flag.transform);
        flag.star3 = Ui<Image>("Star3", flag.transform);

        node.AddComponent<Button>();
        LevelInfo info = node.AddComponent<LevelInfo>();
        info.ID = id;
        info.requiredID = requiredID;
        info.unlocked = requiredID == -1;
        info.levelName = levelName;
        info.ingameLevelName = displayName;
        info.worldID = 1;
        node.AddComponent<ObjectiveKillAllEnemies>();
        // Every node gets the same three objective components; amountSeconds sets the time limit
        // to 60.
        node.AddComponent<ObjectiveTime>().amountSeconds = 60;
        node.AddComponent<ObjectiveNoDamage>();
        // The lambda captures this node's info, so each button opens the panel for its own level.
        node.GetComponent<Button>().onClick.AddListener(() => LevelHandler.instance.levelInfoHandler.updateLevelInfos(info));

        node.SetActive(true);
        return info;
    }

    static LevelInfoHandler Panel(Transform canvas)
    {
        GameObject go = Child("LevelPanel", canvas);
        // The panel is never activated here, so its components stay unwoken until other code shows
        // it.
        go.SetActive(false);
        LevelInfoHandler panel = go.AddComponent<LevelInfoHandler>();
        // One shared sprite serves as both starOn and starOff, so the panel's stars look the same
        // whichever one it picks.
        panel.starOn = panel.starOff = Blank();
        panel.star1 = Ui<Image>("Star1", go.transform);
        panel.star2 = Ui<Image>("Star2", go.transform);
        panel.star3 = Ui<Image>("Star3", go.transform);
        panel.mainObjective = Ui<Text>("Main", go.transform);
        panel.cashMainObjective = Ui<Text>("MainCash", go.transform);
        panel.sideObjective1 = Ui<Text>("Side1", go.transform);
        panel.cashSideObjective1 = Ui<Text>("Side1Cash", go.transform);
        panel.sideObjective2 = Ui<Text>("Side2", go.transform);
        panel.cashSideObjective2 = Ui<Text>("Side2Cash", go.transform);
        panel.levelName = Ui<Text>("Name", go.transform);
        panel.txtExtraObjectives = Ui<Text>("Extra", go.transform);
        panel.lockedMessage = Child("Locked", go.transform);
        panel.buttonPlay = Ui<Button>("Play", go.transform);
        // Play calls StartCurrentLevel on PFGameHandler.instance; the only PFGameHandler is the
        // one Boot adds.
        panel.buttonPlay.onClick.AddListener(() => PFGameHandler.instance.StartCurrentLevel());
        panel.thisLevelUnlocksWindow = Child("Unlocks", go.transform);
        panel.thisLevelUnlocksImg = Ui<Image>("UnlocksImage", panel.thisLevelUnlocksWindow.transform);
        panel.starsNeededWindow = Child("StarsNeeded", go.transform);
        panel.textStarsNeeded = Ui<Text>("StarsNeededText", panel.starsNeededWindow.transform);
        panel.infoStarsNeeded = Child("StarsInfo", go.transform);
        panel.textAmountStars = Ui<Text>("StarsAmount", panel.infoStarsNeeded.transform);
        levelPanel = panel;
        return panel;
    }

    /// <summary>
    /// The level: ground, the player with the loadout and the on-screen buttons, two enemies, the
    /// in-game HUD and the level-complete panel that the HUD animator's "TriggerComplete" shows.
    /// </summary>
    public static void Level()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>();
        new GameObject("Impacts").AddComponent<PFImpactHandler>();

        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("StaticCollision");
        ground.transform.position = new Vector3(0, -1, 0);
        // Centred at y -1 and 2 units high, the ground has its top at y 0.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 2);

        // The HUD comes first: the player's weapons report to its ammo display when they start.
        Hud();

        // The player and the enemies stand at y 0.5 with a 1 by 1 box, so each bottom edge rests
        // on the ground's top at y 0.
        GameObject player = Body("Player", new Vector2(0, .5f), 10);
        player.AddComponent<PFCharacterMovement>();
        PFPlayerController controller = player.AddComponent<PFPlayerController>();
        controller.weaponAnchor = Child("WeaponAnchor", player.transform).transform;
        Body("Enemy", new Vector2(5, .5f), 10);
        Body("Enemy", new Vector2(8, .5f), 10);
    }

    static GameObject Body(string tag, Vector2 position, float hitpoints)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        // Name, tag and layer all come from the one string, so "Player" and "Enemy" must be
        // defined as both tags and layers.
        go.layer = LayerMask.NameToLayer(tag);
        go.transform.position = position;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = Vector2.one;
        Hitpoints hp = go.AddComponent<Hitpoints>();
        // Every body here starts at full health, with both values set to 10.
        hp.maxHitpoints = hp.hitpoints = hitpoints;
        go.AddComponent<Death>();
        return go;
    }

    static void Hud()
    {
        Transform canvas = new GameObject("IngameCanvas", typeof(RectTransform)).transform;

        // Press finds these buttons by name with GameObject.Find, so no other active object may
        // share these six names.
        foreach (string button in new[] { "Left", "Right", "Jump", "Shoot", "Item", "Switch" })
        {
            Ui<IngameButton>(button, canvas);
        }

        UIAmmoHandler ammo = Ui<UIAmmoHandler>("Ammo", canvas);
        ammo.ammoPrimary = Ui<Text>("AmmoPrimary", ammo.transform);
        ammo.ammoSecondary = Ui<Text>("AmmoSecondary", ammo.transform);
        ammo.imgPrimary = Ui<Image>("ImagePrimary", ammo.transform);
        ammo.imgSecondary = Ui<Image>("ImageSecondary", ammo.transform);
        ammo.switchingWeaponText = Ui<Text>("Switching", ammo.transform);
        ammo.amountItem = Ui<Text>("AmountItem", ammo.transform);
        ammo.imgItem = Ui<Image>("ImageItem", ammo.transform);
        ammo.pauseButton = Ui<Button>("Pause", ammo.transform);

        GameObject objectives = Child("Objectives", canvas);
        // The objectives object is inactive while its fields are filled, then activated so its
        // Awake and OnEnable see them. IngameUI below uses the same pattern.
        objectives.SetActive(false);
        smallObjectives = objectives.AddComponent<SmallObjectiveInfos>();
        smallObjectives.starOn = smallObjectives.starOff = Blank();
        smallObjectives.textMainObjective = Ui<Text>("Main", smallObjectives.transform);
        smallObjectives.starMain = Ui<Image>("MainStar", smallObjectives.transform);
        smallObjectives.textSideObjective1 = Ui<Text>("Side1", smallObjectives.transform);
        smallObjectives.starSide1 = Ui<Image>("Side1Star", smallObjectives.transform);
        smallObjectives.textSideObjective2 = Ui<Text>("Side2", smallObjectives.transform);
        smallObjectives.starSide2 = Ui<Image>("Side2Star", smallObjectives.transform);
        objectives.SetActive(true);

        GameObject ui = Child("IngameUI", canvas);
        ui.SetActive(false);
        ingameUI = ui.AddComponent<IngameUIHandler>();
        ingameUI.ingameAnimator = ui.AddComponent<Animator>();
        ingameUI.textPickupTitle = Ui<Text>("PickupTitle", ui.transform);
        ingameUI.textPickupDesc = Ui<Text>("PickupDesc", ui.transform);
        ingameUI.textSideObjective = Ui<Text>("SideObjective", ui.transform);
        ingameUI.arenaCanvas = Child("Arena", ui.transform);
        ingameUI.pauseGUIObjectives = Child("PauseObjectives", Child("Pause", ui.transform).transform);
        // The animator's transition into the complete screen takes a moment: the host shows the
        // panel on the next frame, once all objectives of the finishing kill are checked.
        ingameUI.ingameAnimator.OnParameter("TriggerComplete", () => completeRequested = true);
        // The complete panel is built while IngameUI is still inactive. The panel itself stays
        // inactive after IngameUI is switched on, until Step shows it.
        CompletePanel(ui.transform);
        ui.SetActive(true);
    }

    static void CompletePanel(Transform parent)
    {
        completePanel = Child("LevelComplete", parent);
        completePanel.SetActive(false);
        LevelCompleteHandler screen = completePanel.AddComponent<LevelCompleteHandler>();
        // These are two separate sprites, unlike the map panel's shared one, so Program can count
        // lit stars by comparing each with starOn.
        screen.starOn = Blank();
        screen.starOff = Blank();
        screen.star1 = Ui<Image>("Star1", completePanel.transform);
        screen.star2 = Ui<Image>("Star2", completePanel.transform);
        screen.star3 = Ui<Image>("Star3", completePanel.transform);
        foreach (Image star in new[] { screen.star1, screen.star2, screen.star3 })
        {
            star.gameObject.AddComponent<UIEffectTitleComeIn>();
        }
        screen.spritesDifficulty = new[] { Blank(), Blank(), Blank() };
        screen.txtSideObjective1 = Ui<Text>("Side1", Child("Side1Row", completePanel.transform).transform);
        screen.txtSideObjective2 = Ui<Text>("Side2", Child("Side2Row", completePanel.transform).transform);
        // Each done image goes into the same row as its side objective text, which is that text's
        // parent.
        screen.imgCompleteSide1 = Ui<Image>("Side1Done", screen.txtSideObjective1.transform.parent);
        screen.imgCompleteSide2 = Ui<Image>("Side2Done", screen.txtSideObjective2.transform.parent);
        screen.txtTime = Ui<Text>("Time", completePanel.transform);
        screen.txtEnemiesKilled = Ui<Text>("Kills", completePanel.transform);
        screen.txtCashEarned = Ui<Text>("Cash", completePanel.transform);
        screen.txtLevelName = Ui<Text>("Name", completePanel.transform);
        screen.imgDifficulty = Ui<Image>("Difficulty", completePanel.transform);
        screen.imgChest = Ui<Image>("Chest", completePanel.transform);
        screen.spriteDone = Blank();
        screen.spriteFailed = Blank();
        completeScreen = screen;
    }

    /// <summary>
    /// One frame of the engine, then what the HUD animator would do: show the complete panel.
    /// </summary>
    public static void Step()
    {
        EngineHost.Step();
        // Activating the panel after the frame wakes its components at once; the host calls their
        // Start at the beginning of the next Step.
        if (completeRequested)
        {
            completeRequested = false;
            completePanel.SetActive(true);
        }
    }

    public static void Press(string button, bool down)
    {
        // GameObject.Find returns only an active object with that name; when there is none,
        // GetComponent is called on null and throws.
        IngameButton b = GameObject.Find(button).GetComponent<IngameButton>();
        if (down)
        {
            // The handlers are called directly with an event that has no EventSystem, so no
            // raycast or event routing takes part.
            b.OnPointerDown(new PointerEventData(null));
        }
        else
        {
            b.OnPointerUp(new PointerEventData(null));
        }
    }
}
