/*
 * Step whose base setup is delayed until a transition finishes. If the popup service holds a time
 * transition object, it waits for that object's tween end; otherwise it waits for the fade-in.
 * InitNow unsubscribes from the matching event and then runs base setup. The click ends the phase
 * and runs the next one.
 */
using UnityEngine;

[System.Serializable]
public class TwentyThirdPhase : HelperPhase
{
	public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYTHIRD; } }

	public override void InitPhase ()
	{
		if (BELRENEXSingletonBase<PopupService>.Instance.timeTransitionObj != null)
		{
			BELRENEXSingletonBase<PopupService>.Instance.timeTransitionObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += InitNow;
		}
		else
		{
			TransitionHandler.Instance.OnFadeInDone += InitNow;
		}
	}

	public void InitNow()
	{
		// The same null check as InitPhase selects the event to leave, so the handler is removed
		// from the source it was added to.
		if (BELRENEXSingletonBase<PopupService>.Instance.timeTransitionObj != null)
		{
			BELRENEXSingletonBase<PopupService>.Instance.timeTransitionObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= InitNow;
		}
		else
		{
			TransitionHandler.Instance.OnFadeInDone -= InitNow;
		}

		base.InitPhase();
	}

	public override void OnTargetClick ()
	{
		base.OnTargetClick();
		EndPhase ();
		BELRENEXSingletonBase<TutorialManager>.Instance.RunNextPhase();
	}
}
