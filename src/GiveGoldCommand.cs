/*
 * Command that adds its configured gold amount to VNManager's running total of gold received and
 * then continues. SetConfig copies Gold from the parsed ModifyGoldVariables.
 */
using Fungus;

[BELRENEXExtensionParseCall("modifyGold", typeof(ModifyGoldVariables))]
[CommandInfo("Love Esquire", "Modify Gold", "Give Squire Gold through the VN Scene")]
public class GiveGoldCommand : Command
{
    public int _goldToMod;

    public override void OnEnter()
    {
        UnityEngine.Debug.Log("Adding gold to squire");
        VNManager.Instance.totalGoldReceived += _goldToMod;
        Continue();
    }

    public override UnityEngine.Color GetButtonColor()
    {
        // Yellow button colour: full red, 0.9 green, no blue.
        return new UnityEngine.Color(255f / 255f, 0.9f, 0f / 255f);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as ModifyGoldVariables);
    }

    public void SetConfig(ModifyGoldVariables config)
    {
        _goldToMod = config.Gold;
    }
}
