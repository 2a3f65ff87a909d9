
/// <summary>
/// Returns "0" only when none of the five heroine clear flags is set and there is no game player or
/// its NewGamePlusCount is zero or less; any clear flag or a positive new-game-plus count gives
/// "1".
/// </summary>
[BELRENEXSpecialVariableCall("PlayerAlreadyClearedGame")]
public class GetHasClearData : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (
            DataContainerBase<VNDataManager>.Instance.GetBool("amy_clear") == false &&
            DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_clear") == false &&
            DataContainerBase<VNDataManager>.Instance.GetBool("giselle_clear") == false &&
            DataContainerBase<VNDataManager>.Instance.GetBool("kamala_clear") == false &&
            DataContainerBase<VNDataManager>.Instance.GetBool("vel_clear") == false
            )
        {

            if (GameUtility.GetGamePlayer() == null || GameUtility.GetGamePlayer().NewGamePlusCount <= 0)
            {
                return "0";
            }
        }

        return "1";
    }
}
