/*
 * Fungus command that sets the background to the one matching the player's last location and the
 * current part of the day. AssignBG first runs the base behaviour, then overwrites the background
 * name with what the background manager returns. Fallbacks are used when either data container is
 * missing. The static builder writes the tab-separated line that the getCurrentBG parse call reads
 * back into this command.
 */
using UnityEngine;

using JsonFx;
using JsonFx.Json;
using UnityEngine.UI;
using Fungus;

[CommandInfo("VN Manager",
                        "Get Current Background",
                        "Changes the background to the current location and time of the player")]
[AddComponentMenu("")]
[BELRENEXExtensionParseCall("getCurrentBG", typeof(GetCurrentBGVariables))]
public class ChangeToCurrentLocationBGCommand : ChangeBGCommand
{
    MedivalDateTime dateTime;
    SpecificLocations currentPlayerLocation;
    DayStatuses dayStatus;

    protected override void OnEnable()
    {
        // Replaces the base OnEnable entirely; it only fetches the transition handler.
        transitionHandler = TransitionHandler.Instance;
    }

    public override void AssignBG()
    {
        // The base runs first, so the name written below takes precedence over whatever it
        // assigns.
        base.AssignBG();
        if (DataContainerBase<PlayerDataContainer>.Instance != null)
        {
            currentPlayerLocation = DataContainerBase<PlayerDataContainer>.Instance.LastPlayerSpecificLocation;
        }
        else
        {
            // Without player data, the farm house room is used as the location.
            currentPlayerLocation = SpecificLocations.FARM_HOUSE_ROOM;
        }
        if (DataContainerBase<TimeDataContainer>.Instance != null)
        {
            dateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
            dayStatus = dateTime.DayStatus;
        }
        else
        {
            Debug.LogError("No Time Data Container found falling back");
            // Only dayStatus falls back; dateTime keeps whatever value it last held.
            dayStatus = DayStatuses.AFTERNOON;
        }
        newBGName.stringVal = BELRENEXSingletonBase<BELRENEXBackgroundManager>.Instance.GetBG(currentPlayerLocation, dayStatus);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // Routes the generic config to the typed overload.
        SetConfig(config as GetCurrentBGVariables);
    }

    public void SetConfig(GetCurrentBGVariables config)
    {
        WaitTillDone = config.WaitTillDone;
        Fade = config.WillFade;
        FadeTime = config.FadeTime;
        FadeType = config.FadeType;
    }

    public static string BuildChangeToCurrentLocationBGCommand(
        string waitTillDone = "",
        string willFade = "0",
        string fadeTime = "1.5",
        string fadeType = "Black")
    {
        // Field 0 is the command name, fields 1 to 4 stay empty, and fields 5 to 8 hold the wait
        // flag, fade flag, fade time and fade type. With the defaults this gives getCurrentBG, six
        // tabs, then 0, 1.5 and Black separated by tabs.
        return "" 
            + "getCurrentBG" + "\t" 
            + "\t"
            + "\t"
            + "\t"
            + "\t"
            + waitTillDone
            + "\t"
            + willFade
            + "\t"
            + fadeTime
            + "\t"
            + fadeType;
    }
}
