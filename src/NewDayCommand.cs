/*
 * Command that moves the clock to 6:00 on the next day of the current month. OnEnter shows a
 * time-transition popup and continues only when the popup raises OnTimeTweenEnd. Both skip paths
 * set the new time immediately and continue at once.
 */
using Fungus;
using UnityEngine;

[BELRENEXExtensionParseCall("nextDay", null)]
[CommandInfo("Love Esquire", "Next Day", "Updates the day to next day")]
public class NewDayCommand : Command
{
    bool isAnimateImidiate = false;

    GameObject timeSkipObj;

    public override void DoOnSkip()
    {
        isAnimateImidiate = true;
        SkipTimeImmediate();
        Continue();
    }


    public override void DoOnInstaSkip()
    {
        isAnimateImidiate = true;
        SkipTimeImmediate();
        Continue();
    }

    public override void OnEnter()
    {
        timeSkipObj = null;
        MedivalDateTime currDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        MedivalDateTime targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day + 1, 6, 0);
        // The popup service assigns timeSkipObj through the ref argument; ContinueAfterPopup reads
        // it later to unsubscribe.
        BELRENEXSingletonBase<PopupService>.Instance.ShowTimeTransitionPopup(currDateTime, targetDateTime, ref timeSkipObj, 4f, 3.5f, 1f, true);
        timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += ContinueAfterPopup;
        // The stored time changes now, while the popup is still playing; only Continue waits for
        // the tween.
        DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(targetDateTime, true);
    }

    public void ContinueAfterPopup()
    {
        //for some reason trigger will fire twice, so needs unsub
        timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= ContinueAfterPopup;
        Continue();
    }

    void SkipTimeImmediate()
    {
        MedivalDateTime currDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        MedivalDateTime targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day + 1, 6, 0);

        DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(targetDateTime, isAnimateImidiate);
    }
}
