
/// <summary>
/// Returns "1" from ProcessVariable once the VN flag arc_giselle_1-3 is true and "0" while it is
/// false, under Can_FertilityDay_Giselle.
/// </summary>
[BELRENEXSpecialVariableCall("Can_FertilityDay_Giselle")]
public class CanFertilityGiselleVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime currentDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;

        if (DataContainerBase<VNDataManager>.Instance.GetBool("arc_giselle_1-3") == false) { return "0"; }
        return "1";
    }
}
