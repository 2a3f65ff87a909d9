
/// <summary>
/// Returns "1" while none of the five heroine lock-in flags is set, and "0" as soon as any one of
/// them is true.
/// </summary>
[BELRENEXSpecialVariableCall("No_LockIn")]
public class NoLockInVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if(DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") ||
            DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") ||
            DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") ||
            DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") ||
            DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin"))
        {
            return "0";
        }
        return "1";
    }
}
