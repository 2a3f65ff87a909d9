/*
 * Command that queues the configured tutorial phase as a return action for the previous scene, but
 * only when VNDataManager holds no target scene data. It continues in every case.
 */
using Fungus;
using UnityEngine;

[BELRENEXExtensionParseCall("runTutorial", typeof(PlayTutorialPhaseVariables))]
[CommandInfo("Love Esquire", "Run Tutorial Phase", "Runs the preprogrammed tutorial after this scene")]
public class PlayTutorialPhaseOnReturn : Command
{
    public TUTORIAL_PHASES toPlayPhase;

    public override void OnEnter()
    {
        //won't scan level info as there will be no level info to find, 
        if (!DataContainerBase<VNDataManager>.Instance.HasTargetSceneData)
        {
            BELRENEXSingletonBase<SceneService>.Instance.AddReturnAction(VNManager.Instance.prevScene, RunTutorial);
        }
        Continue();
    }

    public void RunTutorial()
    {
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(toPlayPhase);
        Debug.LogWarning("Starting Tutorial " + toPlayPhase.ToString());
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // This is a direct cast, so a config of another type throws InvalidCastException instead
        // of becoming null.
        SetConfig((PlayTutorialPhaseVariables)config);
    }

    public void SetConfig(PlayTutorialPhaseVariables config)
    {
        this.toPlayPhase = config.TargetPhase;
    }
}
