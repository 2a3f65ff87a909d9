/*
 * Entry point and shared static state for the limit-break tutorials. StartTutorial1 runs phase1_1,
 * which chains to phase1_2, and StartTutorial2 runs phase2_1. The static helpers hold a one-shot
 * callback, an action paired with an earlier completion event, and an animation event, so other
 * code can resume them later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LimitBreakTutorial : MonoBehaviour
{
	public class CampaignActionConfig
	{
		public CampaignAction targetAction;

		public UnityOnActionComplateEvent targetOnActionCompleteEvent;
	}

	private static UnityAction floatingAction;

	private static CampaignActionConfig pendingActionConfig = new CampaignActionConfig();

	private static UnityIntEvent pendingCharacterAnimationEvent;

	public static LimitBreakPhase1 phase1_1 = new LimitBreakPhase1();

	public static LimitBreakPhase2 phase1_2 = new LimitBreakPhase2();

	public static LimitBreakPhase3 phase2_1 = new LimitBreakPhase3();

	public void StartTutorial1()
	{
		phase1_1.InitPhase();
	}

	public void StartTutorial2()
	{
		phase2_1.InitPhase();
	}

	public static void SetFloatingAction(UnityAction toSet)
	{
		floatingAction = toSet;
	}

	public static void DoFloatingAction()
	{
		// Runs at most once per SetFloatingAction, because the callback is cleared after it runs.
		if (floatingAction != null)
		{
			floatingAction();
			floatingAction = null;
		}
	}

	public static void SetPendingActionConfig(CampaignAction toSet, UnityOnActionComplateEvent prevOnComplete)
	{
		pendingActionConfig = new CampaignActionConfig
		{
			targetAction = toSet,
			targetOnActionCompleteEvent = prevOnComplete
		};
	}

	public static void DoPendingAction()
	{
		// Restores the stored completion event, invokes it with the action, then clears the
		// config, so SetPendingActionConfig must come before every call.
		pendingActionConfig.targetAction.OnActionCompleteEvent = pendingActionConfig.targetOnActionCompleteEvent;
		pendingActionConfig.targetAction.OnActionCompleteEvent.Invoke(new object[] { pendingActionConfig.targetAction });
		pendingActionConfig = null;
	}

	public static void SetPendingCharacterAnimationEvent(UnityIntEvent eventInstance)
	{
		pendingCharacterAnimationEvent = eventInstance;
	}

	public static UnityIntEvent PendingAnimationEvent()
	{
		// The event is not cleared on read; the same one is returned until it is replaced.
		return pendingCharacterAnimationEvent;
	}
}
