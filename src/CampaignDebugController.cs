/*
 * Supplies text panels for an in-game debug overlay while a campaign runs. Each string property
 * marked as a debug property rebuilds its text on every read, using the player data container, the
 * game player and the campaign controller. The panels show player stats and gold, difficulty, the
 * current stage with its wave progress and gold rewards, and each battle character's numbers and
 * last action. The two accessors at the end fetch their sources on first use and cache them,
 * trying again on later reads while the lookup still returns null.
 */
using System.Collections.Generic;
using UnityEngine;


public class CampaignDebugController : FennoFen.DebugObject
{
    [FennoFen.DebugProperty]
    public string PlayerStats
    {
        get
        {
            string result = "";

            // A missing container yields a single fallback line instead of the stat block.
            if (playerData == null)
            {
                result = "No player data found (Wat)";
            }
            else
            {
                result += "Name: " + playerData.MCData.CharacterName + "\n";
                // Each stat line reads level/max level (current exp/required exp), with one line
                // each for strength, intelligence and charisma.
                result += "Str: " + playerData.MCData.StrengthStat.Level + "/" + playerData.MCData.StrengthStat.MaxLevel + " (" + playerData.MCData.StrengthStat.CurrentExp + "/" + playerData.MCData.StrengthStat.RequiredExp + ")\n";
                result += "Int: " + playerData.MCData.IntelligenceStat.Level + "/" + playerData.MCData.IntelligenceStat.MaxLevel + " (" + playerData.MCData.IntelligenceStat.CurrentExp + "/" + playerData.MCData.IntelligenceStat.RequiredExp + ")\n";
                result += "Cha: " + playerData.MCData.CharismaStat.Level + "/" + playerData.MCData.CharismaStat.MaxLevel + " (" + playerData.MCData.CharismaStat.CurrentExp + "/" + playerData.MCData.CharismaStat.RequiredExp + ")\n";
                result += "\nGold: " + playerData.Gold + "G\n";
            }
            

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string DifficultyDebug
    {
        get
        {
            string result = "";

            // GetGamePlayer is called with no null check, so this panel expects a game player to
            // exist.
            result += "" + "Difficulty: " + GameUtility.GetGamePlayer().Difficulty + "\n";

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CampaignStatus
    {
        get
        {
            string result = "";

            if (campaignController == null)
            {
                result += "Campaign Controller is null (Wat)";
            }
            else
            {
                result += "Campaign State: " + campaignController.CampaignState + "\n";

                // currentStage is read without a null check, so a stage must be set whenever the
                // controller is present.
                CampaignStage playerTargetStage = campaignController.currentStage;
                // Shows the current wave next to the stage's total wave count.
                result += "Stage: " + playerTargetStage.name + " (" + campaignController.CurrentWave + " of " + playerTargetStage.waves.Count + ")\n";
                result += "Description: " + playerTargetStage.stageDescription + "\n";
                result += "Victory Gold " + playerTargetStage.victoryGold + "\n";
                result += "Defeat Gold " + playerTargetStage.defeatGold + "\n";

            }            

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CampaiagnCharacterStats
    {
        get
        {
            string result = "";

            if (campaignController == null)
            {
                result += "Campaign Controller is null (Wat)";
            }
            else
            {
                List<CampaignCharacterController> characterControllers = campaignController.battleCharacters;
                // The header spells out the field order used on each character line below it.
                result += "Current Campaign Characters: " + characterControllers.Count + " (HP/MaxHp (Atk-Spd)-(Str-Int-Cha))\n";
                for (int i=0;i<characterControllers.Count;i++)
                {
                    result += "\t" + characterControllers[i].CharacterData.AltName + ": " + characterControllers[i].CharacterData.HP + "/" + characterControllers[i].CharacterData.MaxHP + " (" + characterControllers[i].CharacterData.Atk + "-" + characterControllers[i].CharacterData.Spd + ") - (" + characterControllers[i].CharacterData.Str + "-" + characterControllers[i].CharacterData.Int + "-" + characterControllers[i].CharacterData.Cha + ")\n";
                    // A second, further-indented line appears only for characters that hold a
                    // current action.
                    result += (characterControllers[i].CurrentCampaignAction != null) ? "\t\tLast Action: " + characterControllers[i].CurrentCampaignAction.Name + "\n" : "";
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Cache filled by the playerData accessor; it stays null until the container exists.
    /// </summary>
    PlayerDataContainer _playerDataContainer;
    public PlayerDataContainer playerData
    {
        get
        {
            // The container is looked up only while the cache is empty, so once found, the same
            // instance is returned.
            if (_playerDataContainer == null)
            {
                _playerDataContainer = DataContainerBase<PlayerDataContainer>.Instance;
            }
            return _playerDataContainer;
        }
    }


    CampaignController _campaignController;
    public CampaignController campaignController
    {
        get
        {
            // Uses the same lazy cache as playerData, drawing on CampaignController.Instance.
            if (_campaignController == null)
            {
                _campaignController = CampaignController.Instance;
            }
            return _campaignController;
        }
    }
}
