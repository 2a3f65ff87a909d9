/*
 * Loads another VN scene as a Fungus command. With Fade on, it fades out, starts the new scene
 * when the fade-out finishes, and then calls Continue when the following fade-in finishes. Without
 * Fade, it starts the scene and continues at once. SetConfig copies a scene path, fade flag and
 * fade time from a config object.
 */
using UnityEngine;
using Fungus;

[CommandInfo("VN Manager",
                 "Load VN Scene",
                 "Loads a new flowchart after this one")]
[AddComponentMenu("")]
public class LoadVNSceneCommand : Command
{
    public bool Fade = true;
    public float FadeTime = 0.5f;

    public StringData newSceneName;

    /// <summary>
    /// Cached in OnEnable, which must run before OnEnter uses it.
    /// </summary>
    TransitionHandler transitionHandler;

    private void OnEnable()
    {
        transitionHandler = TransitionHandler.Instance;
    }

    public override void OnEnter()
    {
        SplitCharacterController.Instance.RemoveAllCharacters(0f);
        base.OnEnter();

        if (Fade == true)
        {
            // FadeTime is split evenly between fade-out and fade-in; 0.5 gives 0.25 each.
            transitionHandler.FadeOutScene(true, FadeTime / 2f, FadeTime / 2f);
            transitionHandler.OnFadeOutDone += TransitionHandler_OnFadeInDone;
        }
        else
        {
            VNManager.Instance.StartVNScene(newSceneName.Value, false);
            Continue();
        }
    }

    /// <summary>
    /// Despite its name, this handles fade-out done. It starts the scene and then hands off to the
    /// fade-in handler, so Continue waits for the fade-in.
    /// </summary>
    void TransitionHandler_OnFadeInDone()
    {
        VNManager.Instance.StartVNScene(newSceneName.Value, false);
        transitionHandler.OnFadeOutDone -= TransitionHandler_OnFadeInDone;
        transitionHandler.OnFadeInDone += TransitionHandler_OnFadeInDone1;
    }

    void TransitionHandler_OnFadeInDone1()
    {
        transitionHandler.OnFadeInDone -= TransitionHandler_OnFadeInDone1;
        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(155, 155, 155, 255);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // The cast throws if config is not a LoadSceneVariables.
        SetConfig((LoadSceneVariables)config);
    }

    public void SetConfig(LoadSceneVariables config)
    {
        newSceneName.Value = config.ScenePath;
        Fade = config.WillFade;
        FadeTime = config.FadeTime;
    }
}
