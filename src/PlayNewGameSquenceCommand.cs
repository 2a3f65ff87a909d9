/*
 * Command that registers RunTutorial, which runs tutorial phase FIRST, as the return action for
 * the previous scene and then loads that scene. It does not call Continue.
 */
using Fungus;
using UnityEngine;
using ObriTro;

[CommandInfo("Love Esquire", "Run Tutorial Sequence", "Runs the preprogrammed tutorial after this scene")]
public class PlayNewGameSquenceCommand : Command
{
    public override void OnEnter()
    {
        BELRENEXSingletonBase<SceneService>.Instance.AddReturnAction(VNManager.Instance.prevScene, RunTutorial);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene(VNManager.Instance.prevScene, null, null, true, false);
    }

    public void RunTutorial()
    {
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.FIRST);
        Debug.LogWarning("Starting Tutorial");
    }
}
