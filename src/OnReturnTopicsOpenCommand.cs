/*
 * Command that registers a return action on the scene the VN came from and then continues. When
 * that action runs, it rebinds the popup service's camera to the object tagged PopupCamera and
 * opens the topic selection canvas for the configured girl, passing the girl as her enum's integer
 * value.
 */
using Fungus;
using UnityEngine;

[BELRENEXExtensionParseCall("openTopics", typeof(OnReturnTopicsOpenCommandVariables))]
[CommandInfo("Love Esquire", "Open Topics", "Opens the topics window on return")]
public class OnReturnTopicsOpenCommand : Command
{
    public Girls selectedGirl;

    public override void OnEnter()
    {
        BELRENEXSingletonBase<SceneService>.Instance.AddReturnAction(VNManager.Instance.prevScene, OpenTopicsCommand);
        Continue();
    }

    public void OpenTopicsCommand()
    {
        //fix for the popup parentage being goosd from loading into vn scene
        BELRENEXSingletonBase<PopupService>.Instance.mainCamera = GameObject.FindGameObjectWithTag("PopupCamera").GetComponent<Camera>();
		BELRENEXSingletonBase<PopupService>.Instance.ShowTopicSlectionCanvas((int)selectedGirl, true);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as OnReturnTopicsOpenCommandVariables);
    }

    public void SetConfig(OnReturnTopicsOpenCommandVariables config)
    {
        //grabs fungus type
        selectedGirl = config.TargetGirl;
    }
}
