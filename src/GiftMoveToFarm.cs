/*
 * Step where the player presses the button that leads to the farm. InitPhase swaps the target's
 * click event for one that calls OnTargetClick, keeping the old event in prevButtonEvent. The
 * click ends the phase, selects GIFT_FARM_VN_SCENE and then tells the tutorial manager to play
 * that phase's event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GiftMoveToFarm : HelperPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_GO_TO_FARM; } }

    Button.ButtonClickedEvent prevButtonEvent;


    public override void InitPhase()
    {
        base.InitPhase();
        Button b = mainTarget.TargetObject.GetComponent<Button>();
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        ev.AddListener(OnTargetClick);
        prevButtonEvent = b.onClick;
        b.onClick = ev;
    }

    public override void OnTargetClick()
    {
        base.OnTargetClick();
        EndPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_FARM_VN_SCENE);
        BELRENEXSingletonBase<TutorialManager>.Instance.PlayEvent();
    }
}
