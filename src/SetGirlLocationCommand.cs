/*
 * Command that stores the configured location as the target girl's location in GirlsDataContainer
 * and continues. SetConfig copies both values from the parsed variables.
 */
using Fungus;
using ObriTro;

[BELRENEXExtensionParseCall("setGirlLocation", typeof(SetGirlLocationVariables))]
[CommandInfo("Love Esquire", "Set Girl Location", "Sets the location of the target girl")]
public class SetGirlLocationCommand : Command
{
    public Girls targetGirl;
    public SpecificLocations targetLocation;

    public override void OnEnter()
    {
      
		DataContainerBase<GirlsDataContainer>.Instance.SetTargetLocationOfGirl(targetGirl, targetLocation);
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // The as cast gives null for any other config type, and reading its fields then throws.
        SetConfig(config as SetGirlLocationVariables);
    }

    public void SetConfig(SetGirlLocationVariables config)
    {
        this.targetGirl = config.TargetGirl;
        this.targetLocation = config.TargetLocation;
    }
}
