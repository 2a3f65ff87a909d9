/*
 * Sends gameplay events to Unity Analytics as custom events, with one public method per kind of
 * event. Each method fills a fresh dictionary with its own fields, usually adding the current
 * in-game time from TimeDataContainer. It then passes the dictionary to TrackData, which appends
 * difficulty, device identifier and build string before calling CustomEvent. Scene ids go through
 * ProcessVNSceneName, so the root id "/" is reported under a named scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using ObriTro;

public class AnalyticsService : BELRENEXSingletonBase<AnalyticsService>
{
    /// <summary>
    /// Sources an item can come from. ItemObtained sends the underlying number, so SHOP is reported
    /// as 1, LOOT as 2 and VN as 3, and renumbering these changes the reported data.
    /// </summary>
    public enum ObtainedFrom
    {
        SHOP = 1,
        LOOT = 2,
        VN = 3
    }
    public void TrackStartDay(int str, int intel, int cha, int gold, int isFromLoad)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        // Day events store the time under "date" using GetAnalyticsDateTime(false). The scene,
        // shop, item, training and campaign events use "datetime" with true.
        eventMap.Add("date", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(false));
        eventMap.Add("stat_str", str);
        eventMap.Add("stat_int", intel);
        eventMap.Add("stat_cha", cha);
        eventMap.Add("gold", gold);
        // Flags such as isFromLoad and isSave arrive as ints and are sent unchanged.
        eventMap.Add("from_load", isFromLoad);
        TrackData("StartDay", eventMap);
    }

    public void TrackEndDay(int str, int intel, int cha, int gold, int isSave)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("date", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(false));
        eventMap.Add("stat_str", str);
        eventMap.Add("stat_int", intel);
        eventMap.Add("stat_cha", cha);
        eventMap.Add("gold", gold);
        eventMap.Add("is_save", isSave);
        TrackData("EndDay", eventMap);
    }

    public void StartVNScene(string sceneId)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("scene", ProcessVNSceneName(sceneId));
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("StartVNScene", eventMap);
    }

    public void EndVNScene(string sceneId, int goldObtained, int goldAfter)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("scene", ProcessVNSceneName(sceneId));
        eventMap.Add("goldchange", goldObtained);
        eventMap.Add("goldAfter", goldAfter);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("EndVNScene", eventMap);
    }

    public void RelationshipChange(string sceneId, string girl, int value, int bonus, int girlTotal)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("scene", ProcessVNSceneName(sceneId));
        eventMap.Add("girl", girl);
        eventMap.Add("value", value);
        eventMap.Add("bonus", bonus);
        eventMap.Add("girlTotal", girlTotal);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("RelationshipChange", eventMap);
    }

    /// <summary>
    /// Choice events carry no time field, unlike the other scene events.
    /// </summary>
    public void VNChoice(string sceneId, int questionIdx, int choiceIdx)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("scene", ProcessVNSceneName(sceneId));
        eventMap.Add("questionIdx", questionIdx);
        eventMap.Add("choiceIdx", choiceIdx);
        TrackData("VNChoice", eventMap);
    }

    /// <summary>
    /// isBuy is an int flag sent as given, and quantity and goldAfter are reported exactly as
    /// passed.
    /// </summary>
    public void ShopOperation(int itemid, int quantity, int goldAfter, int isBuy)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("itemid", itemid);
        eventMap.Add("quantity", quantity);
        eventMap.Add("goldAfter", goldAfter);
        eventMap.Add("isBuy", isBuy);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("ShopOperation", eventMap);
    }

    public void ItemObtained(int itemid, ObtainedFrom obtainedfrom)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("itemid", itemid);
        eventMap.Add("obtainedFrom", (int)obtainedfrom);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("ItemObtained", eventMap);
    }

    public void TrainingProgress(string trainStat, string trainTier, int goldAfter, int statAfter, int expAfter)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("trainStat", trainStat);
        eventMap.Add("trainTier", trainTier);
        eventMap.Add("goldAfter", goldAfter);
        eventMap.Add("statAfter", statAfter);
        eventMap.Add("expAfter", expAfter);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("TrainingProgress", eventMap);
    }

    public void CampaignEnd(int campaignLevel, int str, int intel, int cha, int goldAcquired, int totalGoldAfter, int waveFinished, int isCleared)
    {
        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap.Add("campaignLevel", campaignLevel);
        eventMap.Add("str", str);
        // Intelligence is reported under the key "int" here, while the day events use "stat_int".
        eventMap.Add("int", intel);
        eventMap.Add("cha", cha);
        eventMap.Add("goldAcquired", goldAcquired);
        eventMap.Add("totalGoldAfter", totalGoldAfter);
        eventMap.Add("waveFinished", waveFinished);
        eventMap.Add("isCleared", isCleared);
        eventMap.Add("datetime", DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetAnalyticsDateTime(true));
        TrackData("CampaignEnd", eventMap);
    }

    private string ProcessVNSceneName(string scene)
    {
        // Only the exact id "/" is replaced, and every other id is returned unchanged. Example:
        // "/" is reported as "Prologue11/tutorial1-1".
        if(scene == "/")
        {
            scene = "Prologue11/tutorial1-1";
        }

        return scene;
    }

    private void TrackData(string eventName, IDictionary<string, object> data)
    {
        // Dictionary.Add throws on a key that already exists, so no event map may contain
        // difficulty, uuid or build before it reaches here.
        data.Add("difficulty", DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty.ToString());
        // SystemInfo.deviceUniqueIdentifier gives every event from the same device the same uuid
        // value.
        data.Add("uuid", SystemInfo.deviceUniqueIdentifier);
        // The build value is the game version and build type joined by an underscore.
        data.Add("build", GameData.GAME_VERSION + "_" + GameData.BUILD_TYPE);
        Analytics.CustomEvent(eventName, data);
    }
}
