/*
 * Step that opens the skip-time popup. InitPhase swaps the target's click event for one that hides
 * the mask, shows the skip-time popup, runs OnTargetClick and then restores the saved event. It
 * also makes the button's parent active. OnTargetClick ends the phase and chains to
 * SKIP_SKIP_TIME.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class SkipShowSkipDialoge : HelperPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.SKIP_SHOW_SKIP_DIALOG; } }

    Button.ButtonClickedEvent prevButtonEvent;

    public override void InitPhase()
    {
        base.InitPhase();
        Button b = mainTarget.TargetObject.GetComponent<Button>();
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();

        prevButtonEvent = b.onClick;
        // The lambda captures b, so the restore at its end is applied to this same button.
        ev.AddListener(() => {
            BELRENEXSingletonBase<CircleMaskHandler>.Instance.HideMask();
            BELRENEXSingletonBase<PopupService>.Instance.ShowSkipTimePopup(null, 2);
            OnTargetClick();
            b.onClick = prevButtonEvent;

        });
        b.onClick = ev;
		b.gameObject.transform.parent.gameObject.SetActive(true);

    }

    public override void OnTargetClick()
    {
        base.OnTargetClick();
        EndPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.SKIP_SKIP_TIME);
    }

    public override void DeInitPhase()
    {
        // DeInitPhase also puts the saved event back, so the original handlers return even if the
        // phase ends without the lambda running.
        mainTarget.TargetObject.GetComponent<Button>().onClick = prevButtonEvent;
        base.DeInitPhase();
    }
}
