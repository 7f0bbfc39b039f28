using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Google Play Games: the achievement and leaderboard ids and the calls that report to them.
/// When it starts it makes Play Games the active social platform, which the cloud save reaches
/// through Social.Active.
/// </summary>
public class PluginGplay : MonoBehaviour
{
    public const string achievementKiller = "achievement_killer";
    public const string achievementHitman = "achievement_hitman";
    public const string achievementBloodbath = "achievement_bloodbath";
    public const string achievementMassacre = "achievement_massacre";
    public const string achievementPoorMan = "achievement_poor_man";
    public const string achievementMiddleClass = "achievement_middle_class";
    public const string achievementEntrepreneur = "achievement_entrepreneur";
    public const string achievementCrateDestroyer = "achievement_crate_destroyer";
    public const string achievementCrateGenocide = "achievement_crate_genocide";
    public const string achievementOilSpill = "achievement_oil_spill";
    public const string achievementOilRig = "achievement_oil_rig";
    public const string achievementRefinery = "achievement_refinery";

    public const string leaderBoardEnemies = "leaderboard_enemies";
    public const string leaderBoardCash = "leaderboard_cash";
    public const string leaderBoardDamage = "leaderboard_damage";
    public const string leaderBoardGenerators = "leaderboard_generators";
    public const string leaderBoardHostage = "leaderboard_hostages";
    public const string leaderBoardOilDrums = "leaderboard_oil_drums";
    public const string leaderBoardCrates = "leaderboard_crates";

    void Awake()
    {
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Play Games refuses increments of zero steps, and a level often adds nothing to a counter,
    /// so those are not sent.
    /// </summary>
    public static void incrementAchievement(string id, int steps)
    {
        if (steps <= 0)
            return;
        PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => {
            if (!success)
                Debug.LogWarning("Could not increment achievement " + id);
        });
    }

    public static void unlockAchievement(string id)
    {
        PlayGamesPlatform.Instance.UnlockAchievement(id, (bool success) => {
            if (!success)
                Debug.LogWarning("Could not unlock achievement " + id);
        });
    }

    public static void UpdateLeaderboard(string id, int score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, id, (bool success) => {
            if (!success)
                Debug.LogWarning("Could not post score to leaderboard " + id);
        });
    }
}
