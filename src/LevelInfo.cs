/*
 * Holds one level's configuration and runtime data: ID, prerequisite, objectives, the star and
 * unlock requirements, and the counts of tagged objects gathered at level start. On the world map,
 * loadLevelInfos works out whether the level is unlocked from the required level's saved stars. It
 * then colours its path and status image and shows its star flag. In a level, OnLevelStart counts
 * objects, scales enemy hitpoints by difficulty and resets the objectives. OnLevelComplete saves
 * any special unlock flag and, one frame later, the best star count. Stars are stored under "lvl"
 * + levelName + "_stars".
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {

    public const string PREFIX_LEVEL = "lvl";

    [Header("ID Stuff")]
    public int ID;
    public int requiredID;
    public string levelName;

    [Header("Level Display Name Ingame")]
    public string ingameLevelName;

    [Header("Level Information")]
    public bool unlocked;
    [HideInInspector]
    public int stars;

    [HideInInspector]
    public int enemies;
    [HideInInspector]
    public int oilBarrels;
    [HideInInspector]
    public int hostages;
    [HideInInspector]
    public int generators;
    [HideInInspector]
    public int hidden;
    [HideInInspector]
    public int bosses;
    [HideInInspector]
    public int crates;
    [HideInInspector]
    public int towers;
    [HideInInspector]
    public int policeCars;
    [HideInInspector]
    public int vehicles;

    [HideInInspector]
    public bool hasWater;
    public int worldID;

    [Header("Objectives")]
    public Objective mainObjective;
    public Objective sideObjective1;
    public Objective sideObjective2;

    [Header("Savestring Unlock")]
    public string saveStringUnlock;
    public Sprite spriteFromUnlock;


    [Header("Extra Requirements")]
    public int starsNeeded;
    
	/// <summary>
	/// Subscribes to level completion and fills the objective slots from the attached Objective
	/// components in order: the first is main, the second side 1, the third side 2. Slots without a
	/// matching component keep their inspector value.
	/// </summary>
	void OnEnable()
    {
        PFGameHandler.instance.onLevelCompleted += OnLevelComplete;
        Objective[] objectives = GetComponents<Objective>();
        if (objectives.Length > 0) {       
            mainObjective = objectives[0];            
            if (objectives.Length > 1) {                
                sideObjective1 = objectives[1];
                if (objectives.Length > 2) {
                    sideObjective2 = objectives[2];
                }
            }
        }
        loadLevelInfos();
    }

    void OnDisable() {
        PFGameHandler.instance.onLevelCompleted -= OnLevelComplete;
    }

    //To not work with null pointer exception when objective doesn't exist but is called
    public bool isSideObjective1Complete() {
        if (sideObjective1) {
            return sideObjective1.complete;
        }
        return false;
    }

    public bool isLegacy() {
        return worldID == 6;
    }

    public bool isSideObjective2Complete()    {
        if (sideObjective2) {
            return sideObjective2.complete;
        }
        return false;
    }

    /// <summary>
    /// With starsNeeded 20 and currentStars 18, a level that is unlocked still returns false. A
    /// starsNeeded of 0 or less skips the star check.
    /// </summary>
    public bool isUnlocked() {
        if (starsNeeded <= 0) {
            return unlocked;
        }

        return unlocked && PFGameHandler.instance.currentStars >= starsNeeded;
    }
    
    /// <summary>
    /// Runs only on the world map during play. The level needs at least two children: child 0 holds
    /// PathToLevels, and child 1 is the status Image whose first child carries FlagStarApply.
    /// </summary>
    public void loadLevelInfos() {   
        
        if (Application.isPlaying && PFGameHandler.instance && !PFGameHandler.instance.isInLevel() && transform.childCount >= 2) {
            if (transform.childCount >= 2 && transform.GetChild(1).GetChild(0)) {
                transform.GetChild(1).GetChild(0).GetComponent<FlagStarApply>().applyStarImages(getStars());
            }
            //nur bei unlock info
            if (requiredID != -1 && LevelHandler.instance.getLevelByID(requiredID) != null) {
                // A requiredID of -1 means no prerequisite, so the inspector value of unlocked is
                // kept. Otherwise the level is unlocked once the required level has at least one
                // saved star.
                unlocked = LevelHandler.instance.getLevelByID(requiredID).getStars() > 0;
            }           
            

            PathToLevels path = transform.GetChild(0).GetComponent<PathToLevels>();
            Image oi = transform.GetChild(1).GetComponent<Image>();
            // Green means unlocked with stars earned, yellow means unlocked but not yet finished,
            // and red means locked.
            if (unlocked && getStars() > 0) { //fertiges level
                path.activatePath();
                oi.color = Color.green;
                GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
            else if(unlocked) { //freies levl aber nicht zuende gespielt
                path.setCurrentLevelUnfinished();
                oi.color = Color.yellow;
                GetComponent<UnityEngine.UI.Button>().interactable = true;
            } else { //gesperrtes level
                path.deactivatePath();
                oi.color = Color.red;
                GetComponent<UnityEngine.UI.Button>().interactable = true;
            }

            // The star flag is only visible for unlocked levels.
            transform.GetChild(1).GetChild(0).gameObject.SetActive(unlocked);
        }
    }
    
    /// <summary>
    /// For levelName "Desert" this reads the int stored under "lvlDesert_stars".
    /// </summary>
    public int getStars() {
        return PFSaveData.instance.getValue<int>(getLevelIdentifier() + "_stars");
    }

    private string getLevelIdentifier() {
        return PREFIX_LEVEL + levelName;
    }

    /// <summary>
    /// Counts tagged scene objects for this run; hasWater only records whether at least one "Water"
    /// object exists. Then it applies difficulty and resets each existing objective to its default
    /// start state. mainObjective must be assigned.
    /// </summary>
    public void OnLevelStart() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
        oilBarrels = GameObject.FindGameObjectsWithTag("OilBarrel").Length;
        generators = GameObject.FindGameObjectsWithTag("Generator").Length;
        hostages = GameObject.FindGameObjectsWithTag("Hostage").Length;
        bosses = GameObject.FindGameObjectsWithTag("Boss").Length;
        hasWater = GameObject.FindGameObjectsWithTag("Water").Length >= 1;
        crates = GameObject.FindGameObjectsWithTag("Crate").Length;
        hidden = GameObject.FindGameObjectsWithTag("Hidden").Length;
        towers = GameObject.FindGameObjectsWithTag("Tower").Length;
        policeCars = GameObject.FindGameObjectsWithTag("PoliceCar").Length;
        vehicles = GameObject.FindGameObjectsWithTag("Car").Length;

        applyDifficultySettings();

        mainObjective.complete = mainObjective.defaultStartState;
        if (sideObjective1) {
            sideObjective1.complete = sideObjective1.defaultStartState;
        }
        if (sideObjective2) {
            sideObjective2.complete = sideObjective2.defaultStartState;
        }
    }

    private void applyDifficultySettings() {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject obj in objects) {
            Hitpoints hp = obj.GetComponent<Hitpoints>();
            // Adds 6 × difficulty − 6 to both maximum and current hitpoints. Difficulty 1 adds 0,
            // 2 adds 6, and 1.5 adds 3. Every "Enemy" object needs a Hitpoints component.
            hp.maxHitpoints += 6f * PFGameHandler.instance.globalDifficulty - 6f;
            hp.hitpoints += 6f * PFGameHandler.instance.globalDifficulty - 6f;
        }
    }

    /// <summary>
    /// The star count is saved by a coroutine one frame after this returns, so it is not part of
    /// this writeDataToDisk call. The unlock flag is.
    /// </summary>
    public void OnLevelComplete() {
        StartCoroutine(saveLevelInfos());


        //save special unlock to app data
        if (saveStringUnlock != null && saveStringUnlock != string.Empty) {
            PFSaveData.instance.saveValue<bool>(saveStringUnlock, true);
        }       

        PFSaveData.instance.writeDataToDisk();
    }

    System.Collections.IEnumerator saveLevelInfos() {
        // Waits one frame before reading the objectives' complete flags.
        yield return 0;
        
        // Each completed objective counts as one star, since a bool converts to 1 or 0. The side
        // objectives are only added when side objective 1 exists.
        int tmpStars = Convert.ToInt32(mainObjective.complete);
        if (sideObjective1) {
            tmpStars += Convert.ToInt32(sideObjective2.complete) + Convert.ToInt32(sideObjective1.complete);
        }

        // Only a better result is stored. With a run worth 2 stars and 3 already saved, nothing
        // changes.
        if (tmpStars > getStars()) {
            PFSaveData.instance.saveValue<int>(getLevelIdentifier() + "_stars", tmpStars);
        }
    }
}
