/*
 * Command that sets the clock to a fixed time on the current day. ConvertTime reads timeToSet as
 * an HHMM integer and falls back to the current hour and minute when it is empty or not a number.
 * GetTimeVars then builds the target from today's month and day. OnEnter either plays a
 * full-screen transition and waits for OnTimeTweenEnd before continuing, or sets the time and
 * continues at once. Both skip paths set the time immediately.
 */
using Fungus;
using System;
using UnityEngine;

[BELRENEXExtensionParseCall("settime", typeof(SetTimeVariables))]
[CommandInfo("Love Esquire", "Set Time", "Sets the current time of day to the specified time")]
public class SetTimeCommand : Command
{
    public string timeToSet = "";
    public bool isAnimateFullScreen;
    public bool isAnimateImidiate;

    int targetHour;
    int targetMin;

    GameObject timeSkipObj;

    //time popup vars
    MedivalDateTime currDateTime;
    MedivalDateTime targetDateTime;

    public override void DoOnSkip()
    {
        ConvertTime();
        SkipTimeImmediate(true);
        Continue();
    }

    public override void DoOnInstaSkip()
    {
        ConvertTime();
        SkipTimeImmediate(true);
        Continue();
    }

    public override void OnEnter()
    {
        ConvertTime();
        GetTimeVars();
        if (isAnimateFullScreen == true)
        {
            timeSkipObj = null;
			bool isNight = false;
			// The popup is drawn as night when the target time falls in the EVENING day status.
			if (targetDateTime.DayStatus == DayStatuses.EVENING)
			{
				isNight = true;
			}

			BELRENEXSingletonBase<PopupService>.Instance.ShowTimeTransitionPopup(currDateTime, targetDateTime, ref timeSkipObj, 4f, 3.5f,1f, isNight);
            timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += ContinueAfterPopup;
            //instant is set so that the popup will play fully out
            isAnimateImidiate = true;
        }
        // This runs in both branches, so the stored time changes now; only Continue waits for the
        // popup.
        DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(targetDateTime, isAnimateImidiate);
        if (isAnimateFullScreen == false)
        {
            Continue();
        }
    }

    public void ContinueAfterPopup()
    {
        //for some reason trigger will fire twice, so needs unsub
        timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= ContinueAfterPopup;
        Continue();
    }


    void ConvertTime()
    {
        targetHour = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour;
        targetMin = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Mins;

        int fullTime = 0;
        // TryParse also accepts a leading sign, so "-930" gives hour -9 and minute -30 through
        // truncating division.
        if(!string.IsNullOrEmpty(timeToSet) && int.TryParse(timeToSet, out fullTime))
        {
            // Example: "1330" gives 13 and 30, and "900" gives 9 and 0. There is no range check,
            // so "2575" gives 25 and 75.
            targetHour = fullTime / 100;
            targetMin = fullTime % 100;
        }

    }

    void GetTimeVars()
    {
        currDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day, targetHour, targetMin);
    }

    /// <summary>
    /// Both skip paths pass true; only a false argument would use the configured isAnimateImidiate.
    /// </summary>
    void SkipTimeImmediate(bool skip = false)
    {
        GetTimeVars();

        // possibly can cause issues with hour and min updating, soooo may have to set after await
        if (skip == false)
        {
            DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(targetDateTime, isAnimateImidiate);
            return;
        }
        DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(targetDateTime,true);
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as SetTimeVariables);
    }

    public void SetConfig(SetTimeVariables config)
    {
        this.timeToSet = config.TimeToSet;
        this.isAnimateFullScreen = config.IsAnimateFullScreen;
        this.isAnimateImidiate = config.IsAnimateImmidite;
    }
}
