/*
 * Checks the game's plug-in classes through the recording state of the platform types they call:
 * step counts, unlocks and best scores on the games platform, named saves in the saved-game
 * client, interstitial showings, analytics event strings and opened URLs. Every test boots a fresh
 * game through the base class. The constructor clears the shared static recorders first, because
 * xUnit builds a new instance per test and static lists would otherwise carry entries from one
 * test into the next. Cloud tests go through BootCloud, and save contents are checked through one
 * int under a single key.
 */
using System;
using System.IO;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements and leaderboards, cloud save, the interstitial at game over, analytics and the
/// social page, through the game's plug-in classes.
/// </summary>
public class PluginTests : GameTest
{
    /// <summary>
    /// The only value the cloud tests write and read back; each test compares it before and after a
    /// round trip.
    /// </summary>
    const string Key = "cash";

    public PluginTests()
    {
        // These recorders are static and outlive a test instance, so they are emptied here before
        // any test code runs.
        PlayGamesPlatform.Reset();
        InterstitialAd.showings.Clear();
        GameAnalytics.events.Clear();
        AndroidJavaObject.ResetPhone();
    }

    static PlayGamesPlatform Games { get { return PlayGamesPlatform.Instance; } }
    /// <summary>
    /// The cast only holds for the in-memory client; the tests need its Put, Find, pick and offline
    /// members to plant, inspect and fail saves directly.
    /// </summary>
    static InMemorySavedGameClient Saves { get { return (InMemorySavedGameClient)Games.SavedGame; } }
    static int Value { get { return PFSaveData.instance.getValue<int>(Key); } }

    static GPG_CloudSaveSystem BootCloud()
    {
        Boot();
        // Adds the Play Games plug-in to the booted scene before the cloud save system is built on
        // top of it.
        new GameObject("Plugins").AddComponent<PluginGplay>();
        return new GPG_CloudSaveSystem();
    }

    [Fact]
    public void LevelValuesReachAchievementsAndLeaderboards()
    {
        Statistik stats = Boot().statistikObject;
        // Two level runs: kills of 3 and then 4 add up to 7 steps and a leaderboard best of 7, so
        // kills build up across levels; the 600 cash of the first run unlocks the first cash tier
        // but not the second.
        stats.OnLevelStart();
        stats.EnemiesKilled = 3;
        stats.CashCollected = 600;
        stats.OilBarrelsDestroyed = 2;
        stats.AddLevelValues();
        stats.OnLevelStart();
        stats.EnemiesKilled = 4;
        stats.AddLevelValues();

        Assert.Equal(7, Games.GetSteps(PluginGplay.achievementKiller));
        Assert.Equal(2, Games.GetSteps(PluginGplay.achievementRefinery));
        Assert.True(Games.IsUnlocked(PluginGplay.achievementPoorMan));
        Assert.False(Games.IsUnlocked(PluginGplay.achievementMiddleClass));
        Assert.Equal(7L, Games.GetBestScore(PluginGplay.leaderBoardEnemies));
        Assert.Equal(600L, Games.GetBestScore(PluginGplay.leaderBoardCash));
    }

    [Fact]
    public void SaveToSlotOneAndLoadItBack()
    {
        GPG_CloudSaveSystem cloud = BootCloud();
        PFSaveData.instance.saveValue(Key, 42);
        // 90 seconds of play are expected to reach the slot's metadata as its TotalTimePlayed.
        PFGameHandler.instance.statistikObject.totalTimePlayed = 90;

        cloud.SaveToCloud(SavegameSlot.SLOT_1);
        // Overwritten locally with 1 so only a real load from slot_1 can bring 42 back.
        PFSaveData.instance.saveValue(Key, 1);
        cloud.LoadFromCloud("slot_1");

        Assert.Equal(42, Value);
        Assert.Equal("Savegame slot 1", Saves.Find("slot_1").Description);
        Assert.Equal(TimeSpan.FromSeconds(90), Saves.Find("slot_1").TotalTimePlayed);
    }

    [Fact]
    public void CloudSave_OldSaveMovesToSlotOne()
    {
        GPG_CloudSaveSystem cloud = BootCloud();
        PFSaveData.instance.saveValue(Key, 42);
        PFSaveData.instance.writeDataToDisk();
        // The raw save file is planted under the unslotted name with 5 minutes played, which is
        // what the migration looks for.
        Saves.Put("game_save_name", File.ReadAllBytes(PFSaveData.instance.savePath), "old", TimeSpan.FromMinutes(5));
        PFSaveData.instance.saveValue(Key, 1);

        // Migration must delete the unslotted entry and recreate it as slot_1 with the slot-1
        // description and the same play time.
        cloud.MigrateOldCloudSaves();

        Assert.Null(Saves.Find("game_save_name"));
        Assert.Equal("Savegame slot 1", Saves.Find("slot_1").Description);
        Assert.Equal(TimeSpan.FromMinutes(5), Saves.Find("slot_1").TotalTimePlayed);
        cloud.LoadFromCloud("slot_1");
        Assert.Equal(42, Value);
    }

    [Fact]
    public void CloudSave_PickerLoadsOnlyAPickedSave()
    {
        GPG_CloudSaveSystem cloud = BootCloud();
        PFSaveData.instance.saveValue(Key, 42);
        cloud.SaveToCloud(SavegameSlot.SLOT_1);
        PFSaveData.instance.saveValue(Key, 1);

        // With no pick set the picker closes without loading, so the value stays 1.
        cloud.showLoadUI();
        Assert.Equal(1, Value);

        // Setting pick makes the next picker call return slot_1 as if the user had chosen it.
        Saves.pick = "slot_1";
        cloud.showLoadUI();
        Assert.Equal(42, Value);
    }

    [Fact]
    public void CloudSave_FailedOrEmptyRequestsChangeNothing()
    {
        GPG_CloudSaveSystem cloud = BootCloud();
        PFSaveData.instance.saveValue(Key, 42);
        cloud.SaveToCloud(SavegameSlot.SLOT_1);
        PFSaveData.instance.saveValue(Key, 1);
        Saves.Put("game_save_name", new byte[] { 1 }, "old", TimeSpan.Zero);

        // While offline every request fails: the save must not replace slot 1 with the local 1,
        // the load changes nothing, and migration leaves the unslotted entry in place.
        Saves.offline = true;
        cloud.SaveToCloud(SavegameSlot.SLOT_1);
        cloud.LoadFromCloud("slot_1");
        cloud.MigrateOldCloudSaves();
        Assert.Equal(1, Value);
        Assert.NotNull(Saves.Find("game_save_name"));

        Saves.offline = false;
        // Back online, a slot that does not exist loads nothing; slot 1 still holding 42 proves
        // the offline save never uploaded.
        cloud.LoadFromCloud("slot_9");
        Assert.Equal(1, Value);
        cloud.LoadFromCloud("slot_1");
        Assert.Equal(42, Value);
    }

    [Fact]
    public void InterstitialAtGameOverOnlyAfterTheTutorial()
    {
        Boot();
        PluginAdmob ads = new GameObject("Ads").AddComponent<PluginAdmob>();
        // An ad is loaded first so each GameOver has something it could show.
        ads.LoadInterstitial();

        ads.GameOver();
        Assert.Empty(InterstitialAd.showings);

        // Setting firstTimeOpen to true is what this test treats as the tutorial being done; only
        // then may GameOver show the ad.
        PFSaveData.instance.saveValue("firstTimeOpen", true);
        ads.GameOver();
        Assert.Single(InterstitialAd.showings);
    }

    [Fact]
    public void AnalyticsEventsFromTheGame()
    {
        Boot();
        string payload = "{\"json\":\"order-1\",\"signature\":\"sig-1\"}";
        // The payload JSON is embedded as an escaped string field, so PixelCoinsBought has to
        // parse two levels to reach the order id and signature.
        string receipt = "{\"Payload\":\"" + payload.Replace("\"", "\\\"") + "\"}";

        PluginAnalytics.StartLevel(3);
        PluginAnalytics.PixelCoinsBought(199, receipt, "pixelcoins_100", true, 100);
        // An unparsable receipt still logs the business event with empty order and signature; with
        // the flag false no resource event follows.
        PluginAnalytics.PixelCoinsBought(199, "not a receipt", "pixelcoins_100", false, 100);

        // StartLevel logs a design event and then a progression event, in that order.
        Assert.Equal(new[] {
            "design|Gameplay:Levels:3:Start",
            "progression|Start|3|LevelProgress",
            "business|USD|199|Pixelcoins|pixelcoins_100|PixelcoinsShop|order-1|sig-1",
            "resource|Source|Pixelcoins|100|IAP|pixelcoins_100",
            "business|USD|199|Pixelcoins|pixelcoins_100|PixelcoinsShop||",
        }, GameAnalytics.events);
    }

    [Fact]
    public void SocialPageOpensInTheBrowserWithoutTheApp()
    {
        // With the social app absent, the page opens as a web URL.
        new GameObject("Facebook").AddComponent<PluginFacebook>().OpenPage();

        Assert.Equal(new[] { "https://www.facebook.com/examplegamepage/" }, EngineHost.OpenedUrls);
    }

    [Fact]
    public void SocialPage_OpensInTheAppWhenInstalled()
    {
        // Marking the social app's package as installed switches OpenPage to the app's own page
        // scheme.
        AndroidJavaObject.installedPackages.Add("com.facebook.katana");

        new GameObject("Facebook").AddComponent<PluginFacebook>().OpenPage();

        Assert.Equal(new[] { "fb://page/000000000000000" }, EngineHost.OpenedUrls);
    }
}
