/*
 * Command that sets the player's location twice. It first sets the broad town location converted
 * from the configured specific location, then the specific location itself. The conversion runs
 * before CASTLE_GATE is swapped for CASTLE_HALL, so the town location comes from the gate.
 */
using Fungus;
using UnityEngine;
using ObriTro;

[BELRENEXExtensionParseCall("setLocation", typeof(SetLocationCommandVariables))]
[CommandInfo("Love Esquire",
             "Set Location",
             "Sets the player location")]
public class SetLocationCommand : Command
{
    public SpecificLocations targetLocation;


    public override void OnEnter()
    {
        TownLocations toSet = LEUtilities.ConvertSpecificLocationToLocation(targetLocation);
        // The swap writes back to the field, so later runs of this command instance start from
        // CASTLE_HALL.
        if(targetLocation == SpecificLocations.CASTLE_GATE) 
        {
            targetLocation = SpecificLocations.CASTLE_HALL;
        }
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(toSet);
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(targetLocation);
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig((SetLocationCommandVariables)config);
    }

    public void SetConfig(SetLocationCommandVariables config)
    {
        //grabs fungus type
        this.targetLocation = config.TargetLocation;
    }
}
