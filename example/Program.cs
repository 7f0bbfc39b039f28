/*
 * Plays one scripted pass through level 1 and prints each screen. It boots the kept objects, loads
 * the map, and clicks level 1's node and then Play. It holds Shoot until the level-complete panel
 * shows, then sends closeLevel and prints the saved result and the map again. Everything it reads
 * comes through static fields that the Scenes builders fill, so each screen is read only after
 * enough Scenes.Step frames (1/60 s each) for its scene to be built and started.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays level 1 from the world map to the level-complete screen and back, doing the
/// engine's part (frames, scenes, touches) and printing what the screens show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Each run saves into a new, empty folder, so nothing stored by an earlier run is read
        // back.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(EngineHost.PersistentDataPath);
        // A fixed seed makes UnityEngine.Random repeat from run to run, so the printout repeats
        // too.
        UnityEngine.Random.InitState(7);

        // Boot must come first: it registers the Menu and Level1 builders, which scene loads look
        // up by name.
        Scenes.Boot();
        SceneManagerLoad("Menu");
        PrintMap("World map");

        Console.WriteLine("Click level 1 on the map:");
        // Node 0 is level 1; the listener that Scenes.Node added hands its LevelInfo to the level
        // panel.
        Scenes.nodes[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        LevelInfoHandler panel = Scenes.levelPanel;
        Console.WriteLine("  level panel: " + panel.levelName.text);
        Console.WriteLine("  main objective: " + panel.mainObjective.text + " (" + panel.cashMainObjective.text + ")");
        Console.WriteLine("  side objective: " + panel.sideObjective1.text + " (" + panel.cashSideObjective1.text + ")");
        Console.WriteLine("  side objective: " + panel.sideObjective2.text + " (" + panel.cashSideObjective2.text + ")");

        Console.WriteLine("Press Play:");
        panel.buttonPlay.onClick.Invoke();
        for (int frame = 0; frame < 70; frame++)
        {
            Scenes.Step();
        }
        Console.WriteLine("  in the level: " + Scenes.smallObjectives.textMainObjective.text + " | " + Scenes.smallObjectives.textSideObjective1.text + " | " + Scenes.smallObjectives.textSideObjective2.text);

        Console.WriteLine("Hold Shoot:");
        Scenes.Press("Shoot", true);
        // The loop stops on the first frame the panel is active, or after 60 * 30 = 1800 frames,
        // which is 30 s of game time.
        for (int frame = 0; frame < 60 * 30 && !Scenes.completePanel.activeSelf; frame++)
        {
            Scenes.Step();
        }
        Scenes.Press("Shoot", false);
        if (!Scenes.completePanel.activeSelf)
        {
            Console.WriteLine("  the level did not complete");
            Environment.Exit(1);
        }

        LevelCompleteHandler screen = Scenes.completeScreen;
        Console.WriteLine("Level complete screen:");
        Console.WriteLine("  " + screen.txtLevelName.text);
        Console.WriteLine("  " + screen.txtEnemiesKilled.text);
        Console.WriteLine("  Time: " + screen.txtTime.text);
        Console.WriteLine("  " + screen.txtCashEarned.text);
        Console.WriteLine("  " + screen.txtSideObjective1.text + " / " + screen.txtSideObjective2.text);
        int lit = 0;
        foreach (UnityEngine.UI.Image star in new[] { screen.star1, screen.star2, screen.star3 })
        {
            // starOn and starOff are two separate blank sprites, so this reference test tells a
            // lit star from a dark one.
            lit += star.sprite == screen.starOn ? 1 : 0;
        }
        Console.WriteLine("  stars: " + lit + " of 3");

        for (int frame = 0; frame < 120; frame++)
        {
            Scenes.Step();
        }
        Console.WriteLine("Continue: back to the map");
        Scenes.ingameUI.SendMessage("closeLevel");
        // Two frames are needed. EngineHost builds a pending scene either at the start of a Step
        // or at the end of the Step it was requested in, and new behaviours get Start only at the
        // start of a Step.
        Scenes.Step();
        Scenes.Step();

        Console.WriteLine("Saved: level 1 stars = " + PFSaveData.instance.getValue<int>("lvl" + Scenes.LevelScene + "_stars") + ", cash = " + SaveKeys.getCash() + "$");
        PrintMap("World map");
    }

    static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Scenes.Step();
    }

    static void PrintMap(string title)
    {
        Console.WriteLine(title + " (stars " + Scenes.starCount.text + "):");
        foreach (LevelInfo node in Scenes.nodes)
        {
            // Child 1 is the marker image from Scenes.Node (child 0 is the path), so reordering
            // those children there breaks this read.
            Color c = node.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().color;
            Console.WriteLine("  level " + node.ID + " '" + node.ingameLevelName + "': " + ColourName(c) + ", " + node.getStars() + " stars");
        }
    }

    static string ColourName(Color c)
    {
        if (c == Color.green) return "green (completed)";
        if (c == Color.yellow) return "yellow (unlocked)";
        if (c == Color.red) return "red (locked)";
        return c.ToString();
    }
}
