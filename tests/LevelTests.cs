/*
 * Plays the first level through the real scenes: the constructor boots the game and loads "Menu",
 * PlayLevel1 clicks map node 0 and the panel's Play button, then holds Shoot until the complete
 * panel shows, and BackToTheMap sends closeLevel to return to the map. Each test then reads the
 * map nodes, the star counter, the saved cash and the statistics object. The first test also
 * restarts the engine to check that stars and cash were persisted rather than only held in memory.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level played from the map's level panel to the complete screen and back to the map, in
/// the start's own scenes.
/// </summary>
public class LevelTests : GameTest
{
    public LevelTests()
    {
        Scenes.Boot();
        // Every test starts on a freshly loaded menu, and the Step lets the scene load take effect
        // before the map nodes are read.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Scenes.Step();
    }

    static Color Marker(int node)
    {
        // Child 1 of a node holds the image whose colour marks the node's state; the tests compare
        // only that colour.
        return Scenes.nodes[node].transform.GetChild(1).GetComponent<Image>().color;
    }

    // Clicks level 1 and Play, then holds Shoot until the complete screen shows; inLevel runs first.
    static void PlayLevel1(System.Action inLevel = null)
    {
        Scenes.nodes[0].GetComponent<Button>().onClick.Invoke();
        Scenes.levelPanel.buttonPlay.onClick.Invoke();
        Scenes.Step();
        Scenes.Step();
        // The callback runs once the level is loaded and before any shooting, so damage or pickups
        // it adds count toward the result.
        inLevel?.Invoke();
        Scenes.Press("Shoot", true);
        // The 600-frame cap ends the loop for a level that never completes, so the assertion below
        // fails instead of the test hanging.
        for (int frame = 0; frame < 600 && !Scenes.completePanel.activeSelf; frame++)
        {
            Scenes.Step();
        }
        // Shoot is released before the assertion so a later PlayLevel1 starts with the button up.
        Scenes.Press("Shoot", false);
        Assert.True(Scenes.completePanel.activeSelf);
    }

    static void BackToTheMap()
    {
        // Two seconds of engine time pass on the complete screen before closeLevel is sent.
        EngineHost.Run(2);
        Scenes.ingameUI.SendMessage("closeLevel");
        Scenes.Step();
        Scenes.Step();
    }

    static int StarsLit()
    {
        LevelCompleteHandler screen = Scenes.completeScreen;
        int lit = 0;
        foreach (Image star in new[] { screen.star1, screen.star2, screen.star3 })
        {
            // A star counts as lit only when its sprite is the screen's starOn sprite, so two lit
            // stars give 2.
            lit += star.sprite == screen.starOn ? 1 : 0;
        }
        return lit;
    }

    [Fact]
    public void ALevelIsPlayedFromThePanelToTheCompleteScreenAndBackToTheMap()
    {
        Assert.Equal(new[] { Color.yellow, Color.red }, new[] { Marker(0), Marker(1) });
        Assert.Equal("0/6", Scenes.starCount.text);

        PlayLevel1();

        Assert.Equal(0, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(3, StarsLit());
        Assert.Equal("Enemies killed: 2", Scenes.completeScreen.txtEnemiesKilled.text);
        Assert.Equal("Cash Earned: 300$", Scenes.completeScreen.txtCashEarned.text);
        Assert.False(Scenes.completeScreen.imgChest.gameObject.activeSelf);
        BackToTheMap();

        Assert.True(PFGameHandler.instance.isInMenu());
        Assert.Equal(3, Scenes.nodes[0].getStars());
        Assert.Equal(300, SaveKeys.getCash());
        Assert.Equal(1, PFGameHandler.instance.statistikObject.totalLevelsCompleted);
        Assert.Equal(2, PFGameHandler.instance.statistikObject.totalEnemiesKilled);
        // Completing level 1 turns node 0 from yellow to green and node 1 from red to yellow,
        // which the reload below checks is kept.
        Assert.Equal(new[] { Color.green, Color.yellow }, new[] { Marker(0), Marker(1) });
        Assert.Equal("3/6", Scenes.starCount.text);

        // Pausing, resetting and booting again rebuilds everything from saved data, so the same
        // stars, cash and yellow marker must come back.
        EngineHost.ApplicationPause(true);
        EngineHost.Reset();
        Scenes.Boot();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Scenes.Step();
        Assert.Equal(3, Scenes.nodes[0].getStars());
        Assert.Equal(300, SaveKeys.getCash());
        Assert.Equal(Color.yellow, Marker(1));
    }

    [Fact]
    public void AReplayWithFewerStarsKeepsTheBestAndPaysOnlyWhatItCompleted()
    {
        PlayLevel1();
        BackToTheMap();
        // One point of damage during the replay drops the result to two stars and 200 cash; the
        // node keeps its best of 3 stars, and the cash adds up to 300 + 200 = 500.
        PlayLevel1(() => PFGameHandler.instance.playerHP.ApplyDamage(1, null));

        Assert.Equal(2, StarsLit());
        Assert.Equal("Cash Earned: 200$", Scenes.completeScreen.txtCashEarned.text);
        BackToTheMap();
        Assert.Equal(3, Scenes.nodes[0].getStars());
        Assert.Equal(500, SaveKeys.getCash());
    }

    [Fact]
    public void CashPickedUpInTheLevelIsEarnedAndAddsToTheTotal()
    {
        PlayLevel1(() =>
        {
            GameObject cash = new GameObject("Cash");
            cash.transform.position = PFGameHandler.instance.player.transform.position;
            cash.AddComponent<BoxCollider2D>().isTrigger = true;
            cash.AddComponent<PickupImproveStats>().add_cash = 600;
            Scenes.Step();
        });

        // The 600 from the pickup adds to the 300 earned for the level, giving 900;
        // totalCashCollected counts only the picked-up 600.
        Assert.Equal("Cash Earned: 900$", Scenes.completeScreen.txtCashEarned.text);
        BackToTheMap();
        Assert.Equal(900, SaveKeys.getCash());
        Assert.Equal(600, PFGameHandler.instance.statistikObject.totalCashCollected);
    }
}
