
/// <summary>
/// Returns "1" from ProcessVariable once the VN flag arc_vel_2-1 is true and "0" while it is false,
/// under Can_FertilityDay_Vel.
/// </summary>
[BELRENEXSpecialVariableCall("Can_FertilityDay_Vel")]
public class CanFertilityVelVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {

        MedivalDateTime currentDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;

        if(DataContainerBase<VNDataManager>.Instance.GetBool("arc_vel_2-1") == false) { return "0"; }
        return "1";
    }
}
