/*
 * A helper phase that also ends when the player finishes moving to targetLocation. Moves that end
 * at other locations are ignored and keep the subscription.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class LocationPhase : HelperPhase
{
    [SerializeField]
    protected TownLocations targetLocation = TownLocations.FARM_HOUSE;
    [SerializeField]
    protected bool runNextPhase = true;


    public override void InitPhase()
    {
        base.InitPhase();
        OnLocationPhaseInit();
        BELRENEXSingletonBase<PlayerTownController>.Instance.OnEndPlayerMove += Instance_OnEndPlayerMove;
    }

    /// <summary>
    /// A subclass hook that runs after the HelperPhase setup and before the move subscription.
    /// </summary>
    protected virtual void OnLocationPhaseInit()
    {

    }

    private void Instance_OnEndPlayerMove(TownLocations newLoc)
    {
        if(newLoc == targetLocation)
        {
            BELRENEXSingletonBase<PlayerTownController>.Instance.OnEndPlayerMove -= Instance_OnEndPlayerMove;
            OnTargetClick();
        }       
    }

    /// <summary>
    /// Runs the exit hook and ends this phase. It then asks TutorialManager for the next phase, or
    /// for TUTORIAL_PHASES.ZERO when runNextPhase is false.
    /// </summary>
    public override void OnTargetClick()
    {
        base.OnTargetClick();
        OnLocationPhaseExit();
        EndPhase();
        if(runNextPhase)
        BELRENEXSingletonBase<TutorialManager>.Instance.RunNextPhase();
        else BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.ZERO);
    }

    protected virtual void OnLocationPhaseExit()
    {

    }
}
