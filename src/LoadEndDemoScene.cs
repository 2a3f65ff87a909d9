/*
 * Loads endDemoScene. OnEnter passes true as the fourth LoadScene argument, while the insta-skip
 * path passes false.
 */
using Fungus;
using UnityEngine;

[BELRENEXExtensionParseCall("loadEndDemoScene", typeof(LoadEndDemoVariables))]
[CommandInfo("Love Esquire", "Load End Demo Scene", "Ends le demo desu")]
public class LoadEndDemoScene : Command
{

    public override void DoOnInstaSkip()
    {
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("endDemoScene", null, null, false, true);
    }

    public override void OnEnter()
    {
        // No Continue call follows, so the block does not advance past this command by itself.
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("endDemoScene",null,null,true,true);
    }

    private void Instance_OnFadeOutDone()
    {
        TransitionHandler.Instance.OnFadeOutDone -= Instance_OnFadeOutDone;
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("endDemoScene", null, null, false, true);
    }
}
