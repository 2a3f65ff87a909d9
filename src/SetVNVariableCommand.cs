/*
 * Fungus command, also created through the setVariable parse call, that stores a key and data pair
 * and then continues.
 */
using UnityEngine;
using Fungus;


[BELRENEXExtensionParseCall("setVariable", typeof(SetVNVariableVariables))]
[CommandInfo("VN Manager",
             "Set Variable",
             "Sets a variable via key")]
public class SetVNVariableCommand : Command
{
    [SerializeField] private string Key;
    [SerializeField] private string Data;

    public override void OnEnter()
    {
        // Keys that begin with GLOBAL in any letter case, for example globalFlag, go to global
        // game data and are persisted at once.
        if (Key.ToUpper().IndexOf("GLOBAL")==0)
        {
            GameUtility.GetGameData().SetGlobalVariable(Key, Data);
            Debug.LogWarning("Setting global variable");
            BELRENEXSingletonBase<ObriTro.GameStateManager>.Instance.PersistGameData();
        }
        else {

            // All other keys go to the VN data manager, and the same key may unlock a calendar
            // description.
            DataContainerBase<VNDataManager>.Instance.SetData(Key, Data);
            DataContainerBase<CalendarDataContainer>.Instance.UnlockCalendarDesc(Key);
        }
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as SetVNVariableVariables);
    }

    public void SetConfig(SetVNVariableVariables config)
    {
        Key = config.Key;
        Data = config.Data;
    }
}
