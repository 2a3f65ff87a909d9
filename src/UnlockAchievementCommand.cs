/*
 * Fungus command whose numeric id comes from the achievement parse call via SetConfig.
 */
using UnityEngine;
using Fungus;

/// <summary>
/// Given an achievement id, the player unlocks the achievement
/// </summary>

[CommandInfo("Game Manager",
                 "Unlock Achievement",
                 "Unlocks an achievement with given id")]
[BELRENEXExtensionParseCall("achievement", typeof(UnlockAchievementCommandVariables))]
public class UnlockAchievementCommand : Command
{
    public int achievementID;

    GameData gameData;

    public override void OnEnter()
    {
        if(AchievementService.Instance != null)
        {
            // The id is passed to the service as a string.
            AchievementService.Instance.UnlockAchievement(achievementID.ToString());
        }
        // Always continues, so the flowchart proceeds even when no achievement service exists.
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as UnlockAchievementCommandVariables);
    }

    public void SetConfig(UnlockAchievementCommandVariables config)
    {
        this.achievementID = config.AchievementID;
    }
}
