/*
 * Tutorial step that makes the player click Bessy. It pauses Bessy, points the phase target at
 * Hotspots/Bessy, replaces that button's click event with one that only calls OnTargetClick, and
 * masks its Image child. The click plays the milk animation, which is handed EndPhase as its
 * completion callback. DeInitPhase restores the saved click event, resumes Bessy, leaves the
 * button non-interactable and chains to GIFT_BESSY_FEEDBACK. The amy slot is shown but kept
 * non-interactable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GiftClickBessy : HelperPhase
{
    public GameObject amySlot;
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_CLICK_BESSY; } }

    /// <summary>
    /// Original click event of the Bessy button, kept from InitPhase until DeInitPhase puts it
    /// back.
    /// </summary>
    Button.ButtonClickedEvent prevButtonEvent;
    SwitchBessyTutorial switchTutorial;
    BessyBehaviour bessyBehaviour;
    public override void InitPhase()
    {
        base.InitPhase();
        bessyBehaviour = Object.FindObjectOfType<BessyBehaviour>();
        bessyBehaviour.PauseBessy();
        // InitPhase depends on an object at this path having a Button and an Image child, because
        // the lines that follow use both.
        MainTarget.TargetObject = GameObject.Find("Hotspots/Bessy");
		
		Button b = mainTarget.TargetObject.GetComponent<Button>();
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        ev.AddListener(OnTargetClick);

        prevButtonEvent = b.onClick;
        b.onClick = ev;
		Debug.LogWarning(mainTarget.TargetObject.transform.Find("Image").gameObject.name + " tut");
		BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask(mainTarget.TargetObject.transform.Find("Image").gameObject, maskScale);
        amySlot.SetActive(true);
        amySlot.GetComponent<Button>().interactable = false;
    }
    public void BessyHoverInAction()
    {
        switchTutorial.NextPhase();
    }
    public void BessyHoverOutInAction()
    {
        switchTutorial.PrevPhase();
    }
    public override void OnTargetClick()
    {
        base.OnTargetClick();
        bessyBehaviour.CallBessyMilkAnim(EndPhase);
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SeductiveMoo");
    }
    public override void DeInitPhase()
    {
        base.DeInitPhase();
        bessyBehaviour.ResumeBessy();
        Button b = mainTarget.TargetObject.GetComponent<Button>();
        b.onClick = prevButtonEvent;
        b.interactable = false;
        BELRENEXSingletonBase<CircleMaskHandler>.Instance.HideMask();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_BESSY_FEEDBACK);
    }
}
