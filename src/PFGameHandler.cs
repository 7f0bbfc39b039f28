using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent game singleton on the "GameHandler" object. It holds the current level, the
/// player and the HUD parts that register themselves, raises the level events and runs the level
/// flow: the level panel's Play button starts the current level, and once its scene is loaded the
/// level and the statistics start; while in a level the statistics are updated each frame.
/// </summary>
public class PFGameHandler : MonoBehaviour {

    public enum LEVELTYPE { MENU, LEVEL, ARENA }

    public static PFGameHandler instance;

    public event Action onLevelCompleted;
    public event Action<Objective> onObjectiveCompleted;
    public event Action<PFPlayerController> onPlayerSpawned;

    public Statistik statistikObject;

    public LevelInfo currentLevel;
    public int currentWorld;
    public int currentStars;
    public float globalDifficulty = 1f;
    public LEVELTYPE levelType = LEVELTYPE.MENU;

    public PFPlayerController player;
    public Hitpoints playerHP;
    public PFCharacterMovement playerMovementComponent;

    // Both are set back at each level start: no bonus damage, full damage.
    public float PLAYERDAMAGE_MODIFIER = 0f;
    public float PLAYERDAMAGE_MULTIPLIER = 1f;

    // 1 is the standard zoom; the sniper adds its zoom-out while held.
    public float ZoomAmount = 1f;
    public bool powersaveMode;

    public PickupHandler pickupHandler;
    public UIAmmoHandler ammoHandler;
    public BossHPBar bossHPBar;
    public BreathBar playerBreathBar;
    public CameraFollow cameraFollow;
    public GameObject tmpGuiIngameObject;

    public AudioSource audioSource;
    public AudioClip looseSound;

    // The map node of the level being played, kept alive across the scene loads.
    private GameObject keptLevelNode;

    void Awake() {
        if (instance == null)
            instance = this;
        else if (instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // Statistik subscribes to this instance when it is made, so instance is set first.
        statistikObject = new Statistik();
        globalDifficulty = PFSaveData.instance.getValue<float>("globalDifficulty", 1f);
        pickupHandler = gameObject.AddComponent<PickupHandler>();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Update() {
        if (isInLevel()) {
            statistikObject.Update();
        }
    }

    public bool isInLevel() {
        return levelType == LEVELTYPE.LEVEL;
    }

    public bool isInArena() {
        return levelType == LEVELTYPE.ARENA;
    }

    public bool isInMenu() {
        return levelType == LEVELTYPE.MENU;
    }

    /// <summary>
    /// The level panel's Play button. The level's node is taken out of the map and kept across the
    /// load, since its objectives are components on it; the level starts once its scene is loaded.
    /// </summary>
    public void StartCurrentLevel() {
        keptLevelNode = currentLevel.gameObject;
        keptLevelNode.transform.SetParent(null);
        DontDestroyOnLoad(keptLevelNode);

        levelType = LEVELTYPE.LEVEL;
        PLAYERDAMAGE_MODIFIER = 0f;
        PLAYERDAMAGE_MULTIPLIER = 1f;
        // A death in the last level turned this off.
        SpawnParticleOnDestroy.shouldSpawnParticlesOnDeath = true;

        SceneManager.LoadScene(currentLevel.levelName);
    }

    /// <summary>
    /// A level scene starts the level; back in the menu the kept node of the last level goes.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        if (!ReferenceEquals(instance, this) || !this) {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            return;
        }
        if (isInLevel() && currentLevel) {
            currentLevel.OnLevelStart();
            statistikObject.OnLevelStart();
            PluginAnalytics.StartLevel(currentLevel.ID);
        }
        else if (isInMenu() && keptLevelNode) {
            Destroy(keptLevelNode);
            keptLevelNode = null;
        }
    }

    public void ObjectiveCompleted(Objective objective) {
        if (onObjectiveCompleted != null) {
            onObjectiveCompleted(objective);
        }
    }

    public void LevelCompleted() {
        if (onLevelCompleted != null) {
            onLevelCompleted();
        }
    }

    /// <summary>
    /// Called by the player's controller when it spawns.
    /// </summary>
    public void PlayerSpawned(PFPlayerController p) {
        player = p;
        playerHP = p.GetComponent<Hitpoints>();
        playerMovementComponent = p.GetComponent<PFCharacterMovement>();
        if (onPlayerSpawned != null) {
            onPlayerSpawned(p);
        }
    }

    /// <summary>
    /// Shows the boss bar's frame, which the bar hides itself (its grandparent).
    /// </summary>
    public void enableBossBar() {
        if (bossHPBar) {
            bossHPBar.transform.parent.parent.gameObject.SetActive(true);
        }
    }

    public void closeIngameUI() {
        if (tmpGuiIngameObject) {
            tmpGuiIngameObject.SetActive(false);
        }
    }

    public void PlayLooseSound() {
        if (audioSource && looseSound) {
            audioSource.PlayOneShot(looseSound);
        }
    }
}
