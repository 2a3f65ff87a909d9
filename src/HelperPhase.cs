/*
 * A tutorial step that points the player at one main target and parks the others. InitPhase hands
 * each HelperTarget this phase. Then, at once or after a running fade-in ends, it shows the circle
 * mask on the main target and switches menu input. DeInitPhase restores the main target at once
 * but waits for any running fade-out before it hides the mask and restores the other targets.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HelperPhase : TutorialPhase
{

    [SerializeField]
    protected bool ShowCircleMask = true;
    [SerializeField]
    protected Vector2 maskScale = new Vector2(1f, 1f);
    [SerializeField]
    protected HelperTarget mainTarget;
    public HelperTarget MainTarget { get { return mainTarget; } }

    [SerializeField]
    protected InputManager inputManager;
    [SerializeField]
    protected HelperTarget[] others;
    public bool HasCircleMask { get { return ShowCircleMask; } }

    protected bool toMap;
    public bool ToMap { get { return toMap; } }

    bool willTransition;
    public bool WillTransition { set { willTransition = value; } }

    public override void InitPhase()
    {
        base.InitPhase();

        mainTarget.InitHelper(this);
        foreach (HelperTarget target in others)
        {
            // With mainTarget false, a target gets its button action replaced instead of a click
            // listener.
            target.InitHelper(this, false);
        }
        

        if(TransitionHandler.Instance.Transitioning)
        {
            TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone; ;
        }
        else InitContinue();

    }

    private void Instance_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone; ;
        InitContinue();
    }


    void InitContinue()
    {
        if (ShowCircleMask)
        {
            BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask(mainTarget.TargetObject, maskScale);
        }
        if (inputManager != null)
        {
            BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput(inputManager, ref inputManager.navButtons);
            inputManager.Init();
        }
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();

        mainTarget.DeInitHelper();
        // The shared town say dialogue is cleared and hidden only when a TownController exists and
        // the dialogue's UI is not already hidden.
        if (BELRENEXSingletonBase<TownController>.Instance != null && !BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.isUIHidden)
        {
            BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.Clear();
            BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.TownHideUI();
        }

        if(TransitionHandler.Instance.Transitioning)
        {
            TransitionHandler.Instance.OnFadeOutDone += UpdateUI_OnFadeOutDone;
        }
        else UpdateUI_OnFadeOutDone();


    }

    private void UpdateUI_OnFadeOutDone()
    {
        if (ShowCircleMask)
        {
            BELRENEXSingletonBase<CircleMaskHandler>.Instance.HideMask();
        }
        foreach (HelperTarget target in others)
        {
            target.DeInitHelper();
        }

        // On the direct path nothing was subscribed, and removing the handler there leaves the
        // event unchanged.
        TransitionHandler.Instance.OnFadeOutDone -= UpdateUI_OnFadeOutDone;
    }

    /// <summary>
    /// An empty hook that HelperTarget calls when the main target is clicked; LocationPhase
    /// overrides it to end the phase.
    /// </summary>
    public virtual void OnTargetClick()
    {
    }

}
