
/// <summary>
/// Returns "1" from ProcessVariable once the VN flag arc_beatrice_1-3 is true and "0" while it is
/// false, under the name Can_FertilityDay_Beatrice.
/// </summary>
[BELRENEXSpecialVariableCall("Can_FertilityDay_Beatrice")]
public class CanFertilityBeatriceVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime currentDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;

        //heres the checks
        if (DataContainerBase<VNDataManager>.Instance.GetBool("arc_beatrice_1-3") == false) { return "0"; }
        return "1";
    }
}
