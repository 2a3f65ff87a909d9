/*
 * Step that sends the player back to the tavern. InitPhase sets the target's Image colour to white
 * and swaps its click event for one that calls OnTargetClick, saving the old event. The click ends
 * the phase, selects SKIP_TAVERN_SCENE and plays that phase's event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class SkipBackToTavernPhase : HelperPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.SKIP_BACK_TO_TAVERN; } }

    Button.ButtonClickedEvent prevButtonEvent;

    public override void InitPhase()
    {
        base.InitPhase();
        Button b = mainTarget.TargetObject.GetComponent<Button>();
		Image i = mainTarget.TargetObject.GetComponent<Image>();

		i.color = Color.white;
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        ev.AddListener(OnTargetClick);

        prevButtonEvent = b.onClick;
        b.onClick = ev;
    }

    public override void OnTargetClick()
    {
        base.OnTargetClick();
        EndPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.SKIP_TAVERN_SCENE);
        BELRENEXSingletonBase<TutorialManager>.Instance.PlayEvent();
    }
}
