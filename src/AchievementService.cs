/*
 * Loads the achievement list from an XML text asset and unlocks entries on request, recording each
 * unlock in the saved game data. Start runs Init, which deserializes the asset into
 * achievementData, and every later lookup or unlock reads that field. An unlock first checks the
 * saved unlocked set, then needs a matching entry in the loaded list, then persists the game and
 * shows a notification popup. The CheckMissingAchievements overloads grant a reward achievement
 * once a given set of achievements or global flags is complete.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using ObriTro;

public class AchievementService : BELRENEXSingletonBase<AchievementService>
{
    private AchievementData achievementData;

    protected void Start()
    {
        Init();
    }

    /// <summary>
    /// gets the achievement data from the list by id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Achievement GetAchievementData(string id)
    {
        if (achievementData.achievements.Count > 0)
        {
            // List.Find returns null when no entry has this id, so callers get null both for an
            // empty list and for an unknown id.
            return achievementData.achievements.Find(delegate (Achievement x) { return x.id == id; });
        }
        return null;
    }

    public void UnlockAchievement(int id)
    {
        UnlockAchievement(id.ToString());
    }

    public void UnlockAchievement(string id)
    {
        if (!GameUtility.GetGameData().isAchievementUnlocked(id))
        {
            Achievement achievement = GetAchievementData(id);
            if(achievement != null)
            {
                // The unlock is marked and persisted before the popup is shown. The check above
                // stops a second popup for an id that is already unlocked.
                GameUtility.GetGameData().SetAchievementUnlocked(id);
                BELRENEXSingletonBase<ObriTro.GameStateManager>.Instance.PersistGameData();
                BELRENEXSingletonBase<PopupService>.Instance.ShowNotifPanelPopup(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("achieveUnlockedText"), BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ACHIEVEMENT_"+achievement.image), achievement.image);
            }
            else
            {
                Debug.LogError("Achievement data with id: " + id + " is not found");
            }
        }
        else
        {
            Debug.Log("Achievement " + id + " is already unlocked");
        }
    }

    public void Init()
    {
        XmlSerializer xmls = new XmlSerializer(typeof(AchievementData));
        TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "AchievementData", false);
        // When there is no asset, achievementData is left as it was and no achievement list is
        // loaded.
        if (textAsset == null)
        {
            return;
        }
        StringReader reader = new StringReader(textAsset.text);
        achievementData = (AchievementData)xmls.Deserialize(reader);
    }

    /// <summary>
    /// Checks if player missed any achievements. if missed it, then unlocks given achievement id
    /// </summary>
    /// <param name="idsToCheck"></param>
    /// <param name="idToUnlock"></param>
    public void CheckMissingAchievements(int[] idsToCheck, int idToUnlock)
    {
        // This starts true, so an empty idsToCheck array unlocks idToUnlock at once. The loop
        // stops at the first id that is not yet unlocked.
        bool allUnlocked = true;
        for (var i = 0; i < idsToCheck.Length; i++)
        {
            if (!GameUtility.GetGameData().isAchievementUnlocked(idsToCheck[i].ToString()))
            {
                allUnlocked = false;
                break;
            }
        }
        if (allUnlocked)
        {
            UnlockAchievement(idToUnlock);
        }
    }
    public void CheckMissingAchievements(string[] global_vars, int idToUnlock)
    {
        bool allUnlocked = true;
        for (var i = 0; i < global_vars.Length; i++)
        {
            // A flag counts as set only when its stored value is exactly the string "1".
            if (GameUtility.GetGameData().GetGlobalVariable(global_vars[i]) != "1")
            {
                allUnlocked = false;
                break;
            }
        }
        if (allUnlocked)
        {
            UnlockAchievement(idToUnlock);
        }
    }
}
