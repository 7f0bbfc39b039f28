/*
 * Tracks per-level player counters and lifetime totals. Per-level counts live in fields. Setting
 * them through their properties re-runs the current level's objective checks, and enemy kills also
 * raise EnemieKilledEvent. Lifetime totals are read and written straight through PFSaveData, under
 * string keys, on every access. OnLevelStart zeros the level counters and records the start time,
 * Update derives levelTimer from it, and AddLevelValues folds the level counts into the totals and
 * reports achievement and leaderboard progress through PluginGplay. The constructor subscribes to
 * the game handler's onLevelCompleted event, which bumps a saved completed-levels count.
 */
using System;
using UnityEngine;

public class Statistik
{
	/// <summary>
	/// These are the save-data keys for the lifetime totals; changing a string loses access to
	/// values already saved under the old key.
	/// </summary>
	const string statTotalEnemies = "statTotalEnemies";
	const string statTotalCashCollected = "statTotalCashCollected";
	const string statOilBarrels			= "statOilBarrels";
	const string statCratesDestroyed	= "statCratesDestroyed";
	const string statLevelsCompleted	= "statLevelsCompleted";
	const string statHostagesFreed		= "statHostagesFreed";
	const string statGeneratorsDestroyed= "statGeneratorsDestroyed";
	const string statDamageTaken		= "statDamageTaken";
	const string statTotalTime			= "statTotalTime";
	const string statTotalBosses		= "statTotalBosses";
	const string statTotalHidden		= "statTotalHidden";
	const string statTotalTowers		= "statTotalTowers";
	const string statTotalVehicles		= "statTotalVehicles";
	const string statTotalPolice		= "statTotalPolice";

	/// <summary>
	/// Holds Time.time at the last OnLevelStart; levelTimer is measured from it.
	/// </summary>
	float startTime;
	/// <summary>
	/// Raised by the EnemiesKilled setter on every assignment, before objectives are checked,
	/// whether or not the count changed.
	/// </summary>
	public event EventHandler<EventArgs> EnemieKilledEvent;
	
	/// <summary>
	/// Seconds since OnLevelStart, refreshed only when Update is called.
	/// </summary>
	public float levelTimer = 0;
	/// <summary>
	/// fellInWater and damageTaken are public, and writing them directly skips the objective check
	/// that the FellInWater and DamageTaken properties run.
	/// </summary>
	public bool fellInWater = false;
	public float damageTaken = 0f;
	int enemiesKilled = 0;
	int oilBarrelsDestroyed = 0;
	int cratesDestroyed = 0;
	int hostagesFreed = 0;
	int generatorsDestroyed = 0;
	int vehiclesDestroyed = 0;
	int policeCarsDestroyed = 0;
	int towersDestroyed = 0;
	int cashCollected = 0;
	int bossesKilled = 0;
	int hiddenFound = 0;

	/// <summary>
	/// Each total hits save data on every access, so total += n is one read followed by one write.
	/// </summary>
	public int totalCashCollected
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalCashCollected);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalCashCollected,value);}
	}
	public int totalVehiclesDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalVehicles);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalVehicles,value);}
	}
	public int totalPoliceCarsDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalPolice);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalPolice,value);}
	}
	public int totalEnemiesKilled
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalEnemies);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalEnemies,value);}
	}
	public int totalOilBarrelsDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statOilBarrels);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statOilBarrels,value);}
	}
	public int totalCratesDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statCratesDestroyed);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statCratesDestroyed,value);}
	}
	public int totalLevelsCompleted
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statLevelsCompleted);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statLevelsCompleted,value);}
	}
	public int totalHostagesFreed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statHostagesFreed);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statHostagesFreed,value);}
	}
	public int totalGeneratorsDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statGeneratorsDestroyed);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statGeneratorsDestroyed,value);}
	}
	public int totalTowersDestroyed
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalTowers);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalTowers,value);}
	}
	public float totalDamageTaken
	{
		get{return PFSaveData.instance.getValue<float>(Statistik.statDamageTaken);}
		set{PFSaveData.instance.saveValue<float>(Statistik.statDamageTaken,value);}
	}
	public float totalTimePlayed
	{
		get{return PFSaveData.instance.getValue<float>(Statistik.statTotalTime);}
		set{PFSaveData.instance.saveValue<float>(Statistik.statTotalTime,value);}
	}
	public int totalBossesKilled
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalBosses);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalBosses,value);}
	}
	public int totalHidden
	{
		get{return PFSaveData.instance.getValue<int>(Statistik.statTotalHidden);}
		set{PFSaveData.instance.saveValue<int>(Statistik.statTotalHidden,value);}
	}

	/// <summary>
	/// PFGameHandler.instance must already exist when a Statistik is constructed.
	/// </summary>
	public Statistik()
	{
		PFGameHandler.instance.onLevelCompleted += OnLevelCompleted;
	}
	~Statistik()
	{
		PFGameHandler.instance.onLevelCompleted -= OnLevelCompleted;
	}
	
	public bool FellInWater{
		get{ return fellInWater; }
		set{ fellInWater = value; Checkcompleteion(); }
	}
	
	public float DamageTaken{
		get{ return damageTaken; }
		set{ damageTaken = value; Checkcompleteion(); }
	}
	
	public int EnemiesKilled{
		get{ return enemiesKilled; }
		set{
			enemiesKilled = value; 
			// The null check keeps the event from being invoked when it has no subscribers.
			if(EnemieKilledEvent != null)
				EnemieKilledEvent(this,EventArgs.Empty);
			Checkcompleteion();
		}
	}
	public int OilBarrelsDestroyed{
		get{ return oilBarrelsDestroyed; }
		set{oilBarrelsDestroyed = value; Checkcompleteion();}
	}
	public int CratesDestroyed{
		get{ return cratesDestroyed; }
		set{cratesDestroyed = value; Checkcompleteion();}
	}
	public int HostagesFreed{
		get{ return hostagesFreed; }
		set{hostagesFreed = value; Checkcompleteion();}
	}
	public int GeneratorsDestroyed{
		get{ return generatorsDestroyed; }
		set{generatorsDestroyed = value; Checkcompleteion();}
	}
	public int VehiclesDestroyed{
		get{ return vehiclesDestroyed; }
		set{vehiclesDestroyed = value; Checkcompleteion();}
	}
	public int PolicecarsDestroyed{
		get{ return policeCarsDestroyed; }
		set{policeCarsDestroyed = value; Checkcompleteion();}
	}
	public int TowersDestroyed{
		get{ return towersDestroyed; }
		set{towersDestroyed = value; Checkcompleteion();}
	}
	public int CashCollected{
		get{ return cashCollected; }
		set{cashCollected = value; Checkcompleteion();}
	}
	public int BossesKilled{
		get{ return bossesKilled; }
		set{bossesKilled = value; Checkcompleteion();}
	}
	public int HiddenFound{
		get{ return hiddenFound; }
		set{hiddenFound = value; Checkcompleteion();}
	}
	
	/// <summary>
	/// Runs after every property write. When a level is loaded, the main objective is always
	/// checked and the side objectives only if they are assigned; with no current level, nothing
	/// happens.
	/// </summary>
	void Checkcompleteion()
	{
		if(PFGameHandler.instance.currentLevel)
		{
			PFGameHandler.instance.currentLevel.mainObjective.checkCompletion();
			if(PFGameHandler.instance.currentLevel.sideObjective1)
				PFGameHandler.instance.currentLevel.sideObjective1.checkCompletion();
			if(PFGameHandler.instance.currentLevel.sideObjective2)
				PFGameHandler.instance.currentLevel.sideObjective2.checkCompletion();
		}
		
	}
	
	/// <summary>
	/// Resets counters through the fields, not the properties, so no event fires and no objective
	/// is re-checked.
	/// </summary>
	public void OnLevelStart()
	{
		enemiesKilled = 0;
		oilBarrelsDestroyed = 0;
		cratesDestroyed = 0;
		levelTimer = 0;
		generatorsDestroyed = 0;
		hostagesFreed = 0;
		cashCollected = 0;
		bossesKilled = 0;
		damageTaken = 0;
		hiddenFound = 0;
		towersDestroyed = 0;
		vehiclesDestroyed = 0;
		policeCarsDestroyed = 0;
		fellInWater = false;
		// Anchors levelTimer; without this call, Update keeps measuring from the previous start,
		// or from zero.
		startTime = Time.time;
	}
	
	public void Update()
	{
		// Recomputed rather than accumulated, so calling it more than once per frame does no harm.
		levelTimer = Time.time - startTime;
	}
	
	public void AddLevelValues()
	{
		// Totals are updated first so the threshold checks and leaderboards below include this
		// level. Calling this twice for one level adds its counts twice, since only OnLevelStart
		// zeros the level counters.
		totalEnemiesKilled += enemiesKilled;
		totalOilBarrelsDestroyed += oilBarrelsDestroyed;
		totalDamageTaken += damageTaken;
		totalHostagesFreed += hostagesFreed;
		totalGeneratorsDestroyed += generatorsDestroyed;
		totalCashCollected += cashCollected;
		totalTimePlayed += levelTimer;
		totalBossesKilled += bossesKilled;
		totalCratesDestroyed += cratesDestroyed;
		totalHidden += hiddenFound;
		totalTowersDestroyed += towersDestroyed;

		// Incremental achievements receive this level's own count, not the running total.
		PluginGplay.incrementAchievement (PluginGplay.achievementKiller, enemiesKilled);
		PluginGplay.incrementAchievement (PluginGplay.achievementHitman, enemiesKilled);
		PluginGplay.incrementAchievement (PluginGplay.achievementBloodbath, enemiesKilled);

		// Unlocks are threshold checks on the totals and are sent again on every later call once
		// reached; for example, a cash total of 600 unlocks only the 500 tier.
		if (totalEnemiesKilled >= 100000)
			PluginGplay.unlockAchievement (PluginGplay.achievementMassacre);
		if (totalCashCollected >= 500)
			PluginGplay.unlockAchievement (PluginGplay.achievementPoorMan);
		if (totalCashCollected >= 50000)
			PluginGplay.unlockAchievement (PluginGplay.achievementMiddleClass);
		if (totalCashCollected >= 250000)
			PluginGplay.unlockAchievement (PluginGplay.achievementEntrepreneur);

		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardEnemies, totalEnemiesKilled);
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardCash, totalCashCollected);
		// The float damage total is truncated for the leaderboard, so 1234.9 becomes 1234.
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardDamage, (int)totalDamageTaken);
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardGenerators, totalGeneratorsDestroyed);
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardHostage, totalHostagesFreed);
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardOilDrums, totalOilBarrelsDestroyed);
		PluginGplay.UpdateLeaderboard (PluginGplay.leaderBoardCrates, totalCratesDestroyed);

		PluginGplay.incrementAchievement (PluginGplay.achievementCrateDestroyer, cratesDestroyed);
		PluginGplay.incrementAchievement (PluginGplay.achievementCrateGenocide, cratesDestroyed);
		PluginGplay.incrementAchievement (PluginGplay.achievementOilSpill, oilBarrelsDestroyed);
		PluginGplay.incrementAchievement (PluginGplay.achievementOilRig, oilBarrelsDestroyed);
		PluginGplay.incrementAchievement (PluginGplay.achievementRefinery, oilBarrelsDestroyed);



	}
	
	public void OnLevelCompleted()
	{
		// Reads the saved count, adds one and writes it back.
		totalLevelsCompleted++;
	}

}
