/*
 * Step that highlights Amy's button. InitPhase replaces its click event with one whose only
 * listener hides the town dialogue UI, makes the button interactable, then runs base setup and
 * masks the Character/Tint child.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GiftHighlightAmy : HelperPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_HIGHLIGHT_AMY; } }

    Button.ButtonClickedEvent prevButtonEvent;

    public override void InitPhase()
    {
		Button b = mainTarget.TargetObject.GetComponent<Button>();
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        ev.AddListener(BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.TownHideUI);
        
		prevButtonEvent = b.onClick;
        b.onClick = ev;
		b.interactable = true;

		base.InitPhase();
		Transform showTarget = mainTarget.TargetObject.transform.Find("Character/Tint");
		// If the Tint child is missing, the phase runs without a mask.
		if (showTarget != null)
		{
			BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask(showTarget.gameObject, new Vector2(1, 1.5f));
		}
    }

    public override void OnTargetClick()
    {
		// The saved event is put back first, so the button's original handlers apply from here on.
		// The step then ends the phase, hides the mask and chains to GIFT_SELECT_GIFT_BUTTON.
		Button b = mainTarget.TargetObject.GetComponent<Button>();
        b.onClick = prevButtonEvent;
		var n = b.onClick;
		Debug.Log(prevButtonEvent.GetPersistentEventCount() + " " + n.GetPersistentEventCount());
        base.OnTargetClick();
        EndPhase();
		BELRENEXSingletonBase<CircleMaskHandler>.Instance.HideMask();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_SELECT_GIFT_BUTTON);
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
    }
}
