/*
 * Changes the scene background instantly, through a fade to black, or through a crossfade. The
 * special name "endscenetimechange" applies a scheduled time change behind a black screen instead
 * of loading a real background. The state that links the event handlers lives in fields:
 * timeChangeOnly and originalBGName record that substitution, and shouldShowClockChange records
 * whether the clock display takes part. RestoreBGName undoes the substitution on the next entry so
 * the command can run again. In the fade path, Continue comes from the fade-out handler, from the
 * clock coroutine, or from the fade-in handler, depending on those flags.
 */
using Fungus;
using System.Collections;
using UnityEngine;

[BELRENEXExtensionParseCallAttribute("bgchange", typeof(ChangeBGVariables))]
[CommandInfo("VN Manager",
             "Change BG",
             "Changes the current background of the scene")]
[AddComponentMenu("")]
public class ChangeBGCommand : Command 
{
    public StringData newBGName;
    public bool WaitTillDone = true;
    public bool Fade = true;
    public float FadeTime = .5f;
    public int FadeType;
    public int selectedBG;
    protected TransitionHandler transitionHandler;
    
    /// <summary>
    /// Caches the transition handler singleton and falls back to a scene search when it is not set.
    /// </summary>
    protected virtual void OnEnable()
    {
        GetFlowchart();
        transitionHandler = TransitionHandler.Instance;
        if (transitionHandler == null)
        {
            transitionHandler = FindObjectOfType<TransitionHandler> ();
        }

    }
    /// <summary>
    /// Set in FadeToBlack when a scheduled time change exists and the command waits. It is read
    /// again in both fade handlers and the coroutine.
    /// </summary>
    private bool shouldShowClockChange;
    private bool timeChangeOnly;
    private string originalBGName;
    public override void OnEnter()
    {
        base.OnEnter();        
        // A previous run may have replaced the name with "Black". Restoring it first lets the
        // special name be recognised again.
        RestoreBGName();
        // AssignBG is empty here, and it runs before the name is read, so an override can set
        // newBGName.
        AssignBG();

        GameData gameData = GameUtility.GetGameData();
        if (gameData != null)
        {
            // The gallery is updated with the name before it is substituted, so the special name
            // is recorded as is.
            if(!gameData.isGalleryUnlocked(newBGName))
            {
                gameData.setGalleryUnlocked(newBGName);
            }
        }

        // The check ignores case, so "EndSceneTimeChange" also matches.
        if(newBGName.stringVal.ToLower() == "endscenetimechange")
        {
            DataContainerBase<TimeDataContainer>.Instance.JustDidEndSceneTimeChange = true;
            timeChangeOnly = true;
            originalBGName = newBGName.stringVal;
            newBGName.stringVal = "Black";
        }

        // While the VN manager is skipping there is no fade: the time change, if any, is applied
        // and the background is swapped at once.
        if (Fade && !VNManager.Instance.IsSkipping)
        {
            // FadeType 0 fades through black; any other value crossfades.
            if (FadeType == 0)
            {
                FadeToBlack();
            }
            else
            {
                CrossFade();
            }
        }
        else
        {
            if(timeChangeOnly)
            {
                DataContainerBase<TimeDataContainer>.Instance.ApplyVNScheduledChangeTime ();
            }
            SwapBackground();
        }
    }

    public override void DoOnInstaSkip()
    {
        RestoreBGName();
        GameData gameData = GameUtility.GetGameData();
        if (gameData != null)
        {
            if(!gameData.isGalleryUnlocked(newBGName))
            {
                gameData.setGalleryUnlocked(newBGName);
            }
        }

        // A null StringData or a null string value both fall back to "Black", so the ToLower below
        // always has a string to work on.
        if ((string)newBGName == null)
        {
            newBGName = new StringData ("Black");
        }
        else if (newBGName.stringVal == null)
        {
            newBGName = new StringData ("Black");
        }

        if(newBGName.stringVal.ToLower() == "endscenetimechange")
        {
            DataContainerBase<TimeDataContainer>.Instance.JustDidEndSceneTimeChange = true;
            timeChangeOnly = true;
            originalBGName = newBGName.stringVal;
            newBGName.stringVal = "Black";
        }

        SwapBackground();
    }

    /// <summary>
    /// Subscribes to fade-out before starting the fade so the handler cannot miss the event;
    /// inBlackTime takes FadeTime.
    /// </summary>
    void FadeToBlack()
    {
        if (transitionHandler == null)
        {
            transitionHandler = FindObjectOfType<TransitionHandler> ();
        }
        transitionHandler.inBlackTime = FadeTime;
        transitionHandler.OnFadeOutDone += TransitionHandler_OnFadeOutDone;
        bool shouldDisplayTimeChangeText = true;

        if(DataContainerBase<TimeDataContainer>.Instance != null)
        {
            bool hasChange = DataContainerBase<TimeDataContainer>.Instance.HasScheduledVNChangeTime();
            shouldShowClockChange = hasChange && WaitTillDone;

            // When the clock change will be shown, the generic time-change text is suppressed and
            // the time UI is switched into its render mode.
            if(shouldShowClockChange)
            {
                shouldDisplayTimeChangeText = false;

                GameMenuUITime.Instance.SetRenderMode(true);
            }


        }
            
        if(timeChangeOnly) {
            shouldDisplayTimeChangeText = false;
        }

        transitionHandler.FadeOutScene (shouldDisplayTimeChangeText);
        // Example: with a time-only change and no clock, this subscription is skipped, and the
        // fade-out handler continues the flow itself. A real background change that waits, or any
        // clock change, waits here for the fade-in.
        if (WaitTillDone && (shouldShowClockChange || !timeChangeOnly))
        {
            transitionHandler.OnFadeInDone += TransitionHandler_OnFadeInDone;
        }

    }

    /// <summary>
    /// Both branches start the crossfade. Without WaitTillDone the flow continues immediately and
    /// the crossfade finishes on its own.
    /// </summary>
    void CrossFade()
    {
        if (BackgroundManager.Instance == null)
        {
            FindObjectOfType<BackgroundManager> ().CrossFadeBackground (newBGName.stringVal, FadeTime);
            if (WaitTillDone)
            {
                FindObjectOfType<BackgroundManager> ().OnCrossfadeDone += OnCrossfadeDoneHandler;
            }
        }
        else
        {
            BackgroundManager.Instance.CrossFadeBackground (newBGName.stringVal, FadeTime);
            if (WaitTillDone)
            {
                FindObjectOfType<BackgroundManager> ().OnCrossfadeDone += OnCrossfadeDoneHandler;
            }
        }

        if (!WaitTillDone)
        {
            Continue ();
        }
    }

    /// <summary>
    /// Swaps with no transition and continues in the same call.
    /// </summary>
    void SwapBackground()
    {
        Debug.Log(newBGName.stringVal +" changing to this");
        if (BackgroundManager.Instance == null)
        {
            FindObjectOfType<BackgroundManager> ().SwapBackground (newBGName.stringVal);
        }
        else
        {
            BackgroundManager.Instance.SwapBackground (newBGName.stringVal);
        }

        Continue ();
    }

    void TransitionHandler_OnFadeOutDone ()
    {
        // Unsubscribing first makes the handler run once per fade, even though the handler stays
        // alive across runs.
        transitionHandler.OnFadeOutDone -= TransitionHandler_OnFadeOutDone;

        if(shouldShowClockChange)
        {
            StartCoroutine(ApplyVNScheduledChangeTimeTask());
        }

        // A time-only change with no clock applies the time and continues here. With the clock,
        // the coroutine does both, and no background is swapped for a time-only change.
        if(timeChangeOnly)
        {
            if(!shouldShowClockChange)
            {
                DataContainerBase<TimeDataContainer>.Instance.ApplyVNScheduledChangeTime ();
                Continue();
            }
        }
        else
        {
            BackgroundManager.Instance.SwapBackground(newBGName.stringVal);
        }

        // When not waiting, a real background change continues as soon as the screen is black and
        // does not wait for the fade-in.
        if (!WaitTillDone && !timeChangeOnly)
        {
            Continue();
        }

    }
        
    /// <summary>
    /// Blocks input for SCHEDULED_TIMECHANGE_DURATION seconds while the clock shows the new time. A
    /// time-only change then continues, and a background change fades back in, which leads to the
    /// fade-in handler.
    /// </summary>
    IEnumerator ApplyVNScheduledChangeTimeTask()
    {
        TransitionHandler.Instance.CreateInputBlock();
        DataContainerBase<TimeDataContainer>.Instance.ApplyVNScheduledChangeTime ();
        yield return new WaitForSeconds(GameMenuUITime.SCHEDULED_TIMECHANGE_DURATION);
        TransitionHandler.Instance.DestroyInputBlock();
        if(timeChangeOnly)
        {
            Continue();
        }
        else
        {
            transitionHandler.FadeInScene (false);
        }
    }

    void TransitionHandler_OnFadeInDone()
    {
        // Unsubscribes, then takes the time UI out of its render mode if the clock was shown, and
        // continues.
        transitionHandler.OnFadeInDone -= TransitionHandler_OnFadeInDone;

        if(shouldShowClockChange)
        {
            GameMenuUITime.Instance.SetRenderMode (false);
        }

        Continue();
    }

    protected void OnCrossfadeDoneHandler()
    {
        if (BackgroundManager.Instance == null)
        {
            FindObjectOfType<BackgroundManager> ().OnCrossfadeDone -= OnCrossfadeDoneHandler;
        }
        else
        {
            BackgroundManager.Instance.OnCrossfadeDone -= OnCrossfadeDoneHandler;
        }

        // The subscription was only made under WaitTillDone, and CrossFade already continued in
        // the other case, so this is where the waiting crossfade resumes the flow.
        if (WaitTillDone)
        {
            Continue();
        }
    }

    public virtual void AssignBG()
    {
    }

    /// <summary>
    /// Puts back the special name saved in OnEnter and clears the flag, so that only one
    /// substitution is undone.
    /// </summary>
    private void RestoreBGName()
    {
        if (timeChangeOnly)
        {
            newBGName.stringVal = originalBGName;
            timeChangeOnly = false;
        }
    }

    public override Color GetButtonColor()
    {
        // Sets the editor button colour for this command to green.
        return new Color32(51, 204, 51, 255);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig (config as ChangeBGVariables);
    }

    public void SetConfig(ChangeBGVariables config)
    {
        newBGName.stringVal = config.BGName;
        // Clearing the flag keeps a stale saved name from overwriting the newly configured one at
        // the next OnEnter.
        timeChangeOnly = false;
        Fade = config.Fade;
        FadeTime = config.FadeTime;
        FadeType = config.FadeType;
        WaitTillDone = config.WaitTillDone;
    }

    /// <summary>
    /// Builds a tab-separated parse row with nine columns. Example: the target "Park" with defaults
    /// gives bgchange, Park, five tabs, then 0, 1.5 and Black, leaving columns three to five empty
    /// and the wait column empty too.
    /// </summary>
    public static string BuildChangeBGCommand(string bgTarget, string waitTillDone = "", string willFade = "0", string fadeTime = "1.5", string fadeType = "Black")
    {
        string outString = "";

        outString += "bgchange";
        outString += "\t" + bgTarget;

        outString += "\t";

        outString += "\t";

        outString += "\t";

        outString += "\t" + waitTillDone;

        outString += "\t"+willFade;

        outString += "\t" + fadeTime;

        outString += "\t"+fadeType;

        return outString;
    }
}
