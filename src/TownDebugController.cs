/*
 * Supplies debug overlay text while in town: player stats and gold, difficulty, the last recorded
 * locations, each girl's relationship state, and the scenes in today's event pool. Every property
 * rebuilds its string on each read. The three accessors at the end cache the player, girls and
 * event-scene containers once found, and look again on later reads while they are still null.
 */
using UnityEngine;


public class TownDebugController : FennoFen.DebugObject 
{
    [FennoFen.DebugProperty]
    public string PlayerStats
    {
        get
        {
            string result = "";

            // A missing container replaces the whole stat block with one fallback line.
            if (playerData == null)
            {
                result = "No player data found (Wat)";
            }
            else
            {
                result += "Name: " + playerData.MCData.CharacterName + "\n";
                // Each stat is formatted as level/max level (current exp/required exp).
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

            // There is no null check on the game player, so it must exist whenever this panel is
            // read.
            result += "" + "Difficulty: " + GameUtility.GetGamePlayer().Difficulty + "\n";

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentLocation
    {
        get
        {
            string result = "";
            // Without player data, this panel is empty instead of showing a message.
            if (playerData != null)
            {
                result += "Specific Location: " + playerData.LastPlayerSpecificLocation + "\n";
                result += "Town Location: " + playerData.LastPlayerTownLocation  + "\n";
                
            }

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentRelationships
    {
        get
        {
            string result = "";

            if (girlsDataContainer == null)
            {
                result += "No girls data container found";
            } else
            {
                result += "Girl Data\n";
                for (int i=0;i<girlsDataContainer.GirlsList.Count;i++)
                {
                    // Girls whose WillShow is false print NOT MET. The others print their highest
                    // arc, then "=" and their affection, then their current location; for example,
                    // highest arc 2 and affection 35 read as "Arc 2=35" followed by the location.
                    result += "" + 
                    girlsDataContainer.GirlsList[i].girlData.CharacterName + 
                    ": " + 
                    (girlsDataContainer.GirlsList[i].WillShow ? "Arc " + girlsDataContainer.GirlsList[i].girlData.GetHighestArc() + "=" + girlsDataContainer.GirlsList[i].girlData.Affection + " " + girlsDataContainer.GirlsList[i]._CurrentLocation + "\n" 
                    : "NOT MET\n");
                }
            }

            return result;
        }
    }


    [FennoFen.DebugProperty]
    public string CurrentEvents
    {
        get
        {
            string result = "";

            if (eventScenesManager == null)
            {
                result = "Not event scenes manager found (wat)";
            }
            else
            {
                // Lists only the scenes already in the daily pool.
                result += "Current Daily Events Found: " + eventScenesManager.dailyScenePool.Count + "\n";
                for (int i=0;i<eventScenesManager.dailyScenePool.Count;i++)
                {
                    EventScene currentEvent = eventScenesManager.dailyScenePool[i];
                    // A second indented line is added only when the location or day condition is
                    // active. It holds the target location, the formatted day/time, or both. For
                    // example, a scene with only an active location condition prints its name, a
                    // newline, and then the location.
                    result += "\t" + currentEvent.sceneName +
                        ((currentEvent.locationCondition.IsConditionActive || currentEvent.eventDayCondition.IsConditionActive) ? "\n\t\t" : "") +
                        ((currentEvent.locationCondition.IsConditionActive) ? " "+ currentEvent.locationCondition.TargetLocation.ToString() : "") +
                        ((currentEvent.eventDayCondition.IsConditionActive) ? " "+ currentEvent.eventDayCondition.ToStringTime() : "") +
                        "\n";
                }
            }

            return result;
        }
    }

    private PlayerDataContainer _playerDataContainer;
    public PlayerDataContainer playerData
    {
        get
        {
            if (_playerDataContainer == null)
            {
                // The container is looked up only while the cache is empty, so later reads reuse
                // the instance that was found.
                _playerDataContainer = DataContainerBase<PlayerDataContainer>.Instance;
            }
            return _playerDataContainer;
        }
    }

    private GirlsDataContainer _girlsDataContainer;
    public GirlsDataContainer girlsDataContainer
    {
        get
        {
            if (_girlsDataContainer == null)
            {
                // Uses the same lazy caching for the girls container.
                _girlsDataContainer = DataContainerBase<GirlsDataContainer>.Instance;
            }
            return _girlsDataContainer;
        }
    }


    private EventScenesManager _eventScenesManager;
    public EventScenesManager eventScenesManager
    {
        get
        {
            if (_eventScenesManager == null)
            {
                // The event scenes manager is reached through the same DataContainerBase lookup as
                // the data containers.
                _eventScenesManager = DataContainerBase<EventScenesManager>.Instance;
            }
            return _eventScenesManager;
        }
    }
}
