
/// <summary>
/// Always returns "1", so the Can_FertilityDay_Kamala check passes whatever the game state.
/// </summary>
[BELRENEXSpecialVariableCall("Can_FertilityDay_Kamala")]
public class CanFertilityKamalaVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime currentDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;

        return "1";
    }
}
